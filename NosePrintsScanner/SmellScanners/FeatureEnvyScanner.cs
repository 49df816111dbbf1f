/*
 * For each method body, GetFeaturesExternalTypes returns the method's own features and a table of
 * features grouped by other types. A FeatureEnvySmell keyed by the method's full name is kept only
 * when that table is not empty.
 */
namespace NosePrintsScanner.SmellScanners {
	using System;
	using System.Collections;
	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;
	using Mono.Cecil.Cil;

	internal class FeatureEnvyScanner : SmellScanner {
		public override ICollection Values {
			get { return m_classes; }
		}

		public override object Value {
			get { return m_classes; }
		}

		public override void OnMethodBody(MethodBody body) {
			FeatureEnvySmell ffs = new FeatureEnvySmell();
			MethodDefinition md = body.Method;
			ffs.Name = md.Name;
			ffs.Parent = md.DeclaringType.Name;

			// Constructors and methods whose names start with Initialize are dropped before
			// analysis.
			if (md.Name.StartsWith("Initialize") || md.IsConstructor) 
				return;

			object[] results = GetFeaturesExternalTypes(md, false);
			ArrayList features = (ArrayList)results[0];
			Hashtable elsewhere = (Hashtable)results[1];

			if (elsewhere.Count == 0) return;

			ffs.Family = Names(features);

			// FeatureAffinity gets one count per foreign key: the number of distinct names in its
			// list, e.g. ["a","b","a"] gives 2.
			foreach (string s in elsewhere.Keys) {
				ffs.FeatureAffinity.Add(Names((ArrayList)elsewhere[s]).Count);
			}

			ffs.Foreign = elsewhere;

			m_classes[CodeProperties.GetFullName(md)] = ffs;
		}

		/// <summary>
		/// Duplicates are removed by using each string as both key and value. The result's order
		/// follows the Hashtable, not the input.
		/// </summary>
		private ArrayList Names(ArrayList strings) {
			Hashtable ht = new Hashtable();

			foreach (string s in strings) {
				ht[s] = s;
			}

			return new ArrayList(ht.Values);
		}

		private ArrayList UniqueNames(ArrayList types) {
			Hashtable ht = new Hashtable();

			foreach (TypeReference tr in types) {
				ht[tr.FullName] = tr.FullName;
			}

			return new ArrayList(ht.Values);
		}

		Hashtable m_classes = new Hashtable();
	}
}
