/*
 * Base for smell metrics, where each metric is also the comparer used to sort metrics. OrderBy
 * sorts a list with its own first element as the comparer.
 */
namespace NosePrintsScanner {
	using System.Collections;
	using Mono.Cecil;
	using Mono.Cecil.Cil;
	using System;

	using FieldStat.CodeModel;

	public abstract class AbstractSmellMetric : IComparer {
		public abstract string GetStackProperty();

		public static object LoadAnalysis(string path, string smellName)
		{
			return new SerializeHelper().DeSerialize(path);
		}

		public static ArrayList OrderBy(Hashtable metrics) {
			return OrderBy(new ArrayList(metrics.Values));
		}

		public static ArrayList OrderBy(ArrayList list) {
			// An empty list is returned as is. Otherwise the first element must be an
			// AbstractSmellMetric or the cast throws.
			if (list.Count > 0) {
				list.Sort((AbstractSmellMetric)list[0]);
			}

			return list;
		}

		public abstract int Compare(object x, object y);
	}




}
