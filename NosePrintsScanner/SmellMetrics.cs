/*
 * Each class holds the findings for one code smell, and its Compare ranks findings of that same
 * kind. AbstractSmellMetric.OrderBy uses the first element of a list as the comparer. Because each
 * Compare casts both arguments to its own class, sorting a list that mixes smell kinds throws
 * InvalidCastException. GetStackProperty returns the text that names a finding: Name for most
 * classes, Parent for the refused-bequest and feature-envy smells, and the clump or chain text for
 * the other two. All data is in public fields, which the scanners fill directly.
 */
namespace NosePrintsScanner {
	using System.Collections;
	using Mono.Cecil;

	/// <summary>
	/// Only Variables affects the order; FormVariables and MethodCounts are carried along but never
	/// compared.
	/// </summary>
	public class LargeClassSmell : AbstractSmellMetric {
		public string Name;
		public int Variables;
		public int FormVariables;

		public override int Compare(object x, object y) {
			LargeClassSmell a = (LargeClassSmell)x;
			LargeClassSmell b = (LargeClassSmell)y;
			// The minus sign sorts descending, with most variables first. The other smell
			// comparers follow the same pattern.
			return -a.Variables.CompareTo(b.Variables);
		}

		public override string GetStackProperty() {
			return Name;
		}

		public ArrayList MethodCounts = new ArrayList();
	}

	public class DataClassSmell : AbstractSmellMetric {
		public string Name;
		public int Variables;
		public int FormVariables;
		public int Methods;

		/// <summary>
		/// Variables per method. For example, 6 variables and 3 methods give 2.0. A class with no
		/// methods scores 0 and sorts last.
		/// </summary>
		private double Ratio(DataClassSmell smell) {
			if (smell.Methods == 0)
				return 0;
			return (double)smell.Variables / smell.Methods;
		}

		public override int Compare(object x, object y) {
			DataClassSmell a = (DataClassSmell)x;
			DataClassSmell b = (DataClassSmell)y;
			// Ratio reads only its argument and no instance state, so any instance can act as
			// comparer for any two others.
			return -Ratio(a).CompareTo(Ratio(b));
		}

		public override string GetStackProperty() {
			return Name;
		}

		public ArrayList ExtractableMethods = new ArrayList();
	}

	public class LongMethodSmell : AbstractSmellMetric {
		public string Name;
		public int Length;

		public override int Compare(object x, object y) {
			LongMethodSmell a = (LongMethodSmell)x;
			LongMethodSmell b = (LongMethodSmell)y;
			return -a.Length.CompareTo(b.Length);
		}

		public override string GetStackProperty() {
			return Name;
		}

		public Hashtable MarkIndices = new Hashtable();
	}

	public class LongParameterListSmell : AbstractSmellMetric {
		public string Name;
		public int MinParameters;
		public int MaxParameters;

		/// <summary>
		/// Counts are appended as given. MinParameters and MaxParameters are not updated here, and
		/// Compare looks at MaxParameters alone.
		/// </summary>
		public void AddParameter(int count) {
			parameters.Add(count);
		}

		public ArrayList Parameters {
			get { return parameters; }
		}

		public override int Compare(object x, object y) {
			LongParameterListSmell a = (LongParameterListSmell)x;
			LongParameterListSmell b = (LongParameterListSmell)y;
			return -a.MaxParameters.CompareTo(b.MaxParameters);
		}

		public override string GetStackProperty() {
			return Name;
		}

		// Public, as the serializer writes and reads back fields only.
		public ArrayList parameters = new ArrayList();
	}

	public class PrimitiveObessionSmell : AbstractSmellMetric {
		public string Name;
		public string Type;
		public int Locations;
		public Hashtable OperationCounts = new Hashtable();
		public Hashtable Klasses = new Hashtable();

		public PrimitiveObessionSmell() {
		}

		/// <summary>
		/// Type keeps only the TypeReference's short Name, without its namespace, so equally named
		/// types from different namespaces look alike.
		/// </summary>
		public PrimitiveObessionSmell(string name, TypeReference type) {
			Name = name;
			Type = type.Name;
		}

		public override int Compare(object x, object y) {
			PrimitiveObessionSmell a = (PrimitiveObessionSmell)x;
			PrimitiveObessionSmell b = (PrimitiveObessionSmell)y;
			// Findings with the most Locations come first; OperationCounts and Klasses play no
			// part in the ranking.
			return -a.Locations.CompareTo(b.Locations);
		}

		public override string GetStackProperty() {
			return Name;
		}
	}

	public class RefusedBequestSmell : AbstractSmellMetric {
		public string Name;
		public string Parent;

		public override int Compare(object x, object y) {
			RefusedBequestSmell a = (RefusedBequestSmell)x;
			RefusedBequestSmell b = (RefusedBequestSmell)y;
			// Classes that override the most members rank first, and the ranking uses only the
			// Overrides count.
			return -a.Overrides.Count.CompareTo(b.Overrides.Count);
		}

		public override string GetStackProperty() {
			return Parent;
		}

		public ArrayList Overrides = new ArrayList();
	}

	public class FeatureEnvySmell : AbstractSmellMetric {
		public string Name;
		public string Parent;

		public override int Compare(object x, object y) {
			FeatureEnvySmell a = (FeatureEnvySmell)x;
			FeatureEnvySmell b = (FeatureEnvySmell)y;
			// Ascending on Family count, so methods using the fewest of their own members come
			// first. Ties put the larger Foreign count first.
			int result = a.Family.Count.CompareTo(b.Family.Count);
			if (result == 0)
				return -a.Foreign.Count.CompareTo(b.Foreign.Count);
			return result;
		}

		public override string GetStackProperty() {
			return Parent;
		}

		public ArrayList FeatureAffinity = new ArrayList();
		public ArrayList Family = new ArrayList();
		public Hashtable Foreign = new Hashtable();
	}

	public class MiddleManSmell : AbstractSmellMetric {
		public string Name;

		public override int Compare(object x, object y) {
			MiddleManSmell a = (MiddleManSmell)x;
			MiddleManSmell b = (MiddleManSmell)y;
			// MiddleManScanner puts a public method here when under a quarter of the entities it
			// uses belong to its own type. Types with the most such methods rank first.
			return -a.EmptyFeatures.Count.CompareTo(b.EmptyFeatures.Count);
		}

		public override string GetStackProperty() {
			return Name;
		}

		public ArrayList Clients = new ArrayList();
		/// <summary>
		/// MiddleManScanner adds one to a foreign type's entry for each method that uses it, so 2
		/// means two methods.
		/// </summary>
		public Hashtable Services = new Hashtable();
		public ArrayList EmptyFeatures = new ArrayList();
		public ArrayList WorkingFeatures = new ArrayList();
	}

	public class DataClumpsSmell : AbstractSmellMetric {
		public string Clumps;
		public int Frequency;

		public override int Compare(object x, object y) {
			DataClumpsSmell a = (DataClumpsSmell)x;
			DataClumpsSmell b = (DataClumpsSmell)y;
			// DataClumpsScanner adds one per method taking this exact parameter text, so the most
			// widely repeated lists rank first.
			return -a.Frequency.CompareTo(b.Frequency);
		}

		public override string GetStackProperty() {
			return Clumps;
		}

		/// <summary>
		/// Each class name appears once, however many of its methods take the clump.
		/// </summary>
		public ArrayList Klasses = new ArrayList();
	}

	public class MessageChainSmell : AbstractSmellMetric {
		public string Chain;
		public int Length;
		public int Frequency;

		public override int Compare(object x, object y) {
			MessageChainSmell a = (MessageChainSmell)x;
			MessageChainSmell b = (MessageChainSmell)y;
			// Longest chains first, and ties go to the most frequent.
			int result = -a.Length.CompareTo(b.Length);
			if (result == 0)
				return -a.Frequency.CompareTo(b.Frequency);
			return result;
		}

		public override string GetStackProperty() {
			return Chain;
		}

		/// <summary>
		/// Maps a declaring type's full name to how many times the chain occurs in its methods.
		/// </summary>
		public Hashtable Klasses = new Hashtable();
	}
}
