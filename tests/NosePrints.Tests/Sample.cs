/*
 * Scans the sample assembly into a fresh temporary folder on first use. Every later call returns
 * the same folder, and Load reads one smell's file back as a table.
 */
using System;
using System.Collections;
using System.IO;
using NosePrintsScanner;

namespace NosePrints.Tests
{
	/// <summary>
	/// Scans the sample assembly once into a temporary folder.
	/// </summary>
	static class Sample
	{
		private static DirectoryInfo s_folder;

		public static DirectoryInfo Scan()
		{
			if (s_folder == null)
			{
				DirectoryInfo folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "noseprints-" + Guid.NewGuid()));
				new CollectSmells().CollectScanners(folder, typeof(SmellSample.Customer).Assembly.Location);
				// This is set only after the scan returns, so a scan that throws is tried again by
				// the next caller.
				s_folder = folder;
			}
			return s_folder;
		}

		public static Hashtable Load(string smell)
		{
			return (Hashtable)AbstractSmellMetric.LoadAnalysis(Path.Combine(Scan().FullName, smell + ".xml"), smell);
		}
	}
}
