/*
 * Checks that one scan of the sample assembly leaves a file for each of the ten smells. It also
 * checks that the large-class file loads back with Customer's three variables.
 */
using System.Collections;
using System.IO;
using NosePrintsScanner;
using Xunit;

namespace NosePrints.Tests
{
	public class ScanTests
	{
		[Fact]
		public void ScanWritesTheTenSmellFilesAndOneLoadsBack()
		{
			DirectoryInfo folder = Sample.Scan();
			foreach (string name in new[] { "DataClass", "MiddleMan", "Primitive", "LongParameterList", "LargeClass",
				"RefusedBequest", "FeatureEnvy", "LongMethod", "DataClumps", "MessageChain" })
				Assert.True(File.Exists(Path.Combine(folder.FullName, name + ".xml")), name);
			Hashtable large = (Hashtable)AbstractSmellMetric.LoadAnalysis(Path.Combine(folder.FullName, "LargeClass.xml"), "LargeClass");
			Assert.Equal(3, ((LargeClassSmell)large["SmellSample.Customer"]).Variables);
		}
	}
}
