/*
 * Runs two scanning passes over the given files and writes each second-pass scanner's result to
 * its own XML file. The first pass collects type-parameter data and class usage. The DataClass and
 * MiddleMan scanners take those results in their constructors, so the first DoScan must finish
 * before the second set of scanners is built.
 */
namespace NosePrintsScanner {
	using System.IO;
	using System.Collections;

	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;

	using CILUtil;
	using NosePrintsScanner.SmellScanners;

	public class CollectSmells {
		public void CollectScanners(DirectoryInfo directory, params string[] fileNames) {
			Visit v = new Visit();
			TypesAsParameters tap = new TypesAsParameters();
			CollectClassUsage ccu = new CollectClassUsage();
			v.Collectors.Register("TypesAsParameters", tap);
			v.Collectors.Register("CollectClassUsage", ccu);
			v.DoScan(fileNames, null, new ArrayList());

			Visit v2 = new Visit();
            // The first pass's Values is cast to Hashtable here, so the DataClass scanner gets the
            // finished table, not a live scanner.
            v2.Collectors.Register("DataClass", new DataClassScanner((Hashtable)tap.Values));
            v2.Collectors.Register("MiddleMan", new MiddleManScanner(ccu));
			v2.Collectors.Register("Primitive", new PrimitiveObessionScanner());
			v2.Collectors.Register("LongParameterList", new LongParameterListScanner());
			v2.Collectors.Register("LargeClass", new LargeClassScanner());
			v2.Collectors.Register("RefusedBequest", new RefusedBequestScanner());
			v2.Collectors.Register("FeatureEnvy", new FeatureEnvyScanner());
			v2.Collectors.Register("LongMethod", new LongMethodScanner());
			v2.Collectors.Register("DataClumps", new DataClumpsScanner());
			v2.Collectors.Register("MessageChain", new MessageChainScanner());
			v2.DoScan(fileNames, null, new ArrayList());

			// Each registration key names one file in directory, e.g. key "LongMethod" is written
			// to LongMethod.xml.
			foreach (string key in v2.Collectors.Keys()) {
				AbstractCollector collector = (AbstractCollector)v2.Collectors[key];
				Push(Path.Combine(directory.FullName, key + ".xml"), collector);
			}
		}

		/// <summary>
		/// Serialize the values of an abstract collector
		/// to the filesystem.
		/// </summary>
		/// <param name="file"></param>
		/// <param name="scanner"></param>
		public void Push(string file, AbstractCollector scanner)
		{
			// Header opens the writer that Serialize uses. Footer ends the root element and closes
			// the file. These three calls must stay in this order.
			SerializeHelper sz = new SerializeHelper();
			sz.Header(file);
			sz.Serialize(scanner.Value);
			sz.Footer();
		}
	}










}
