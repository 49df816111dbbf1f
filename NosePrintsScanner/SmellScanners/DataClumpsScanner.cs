namespace NosePrintsScanner.SmellScanners {
	using System.Collections;
	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;
	using Mono.Cecil.Cil;

	/// <summary>
	/// The parameter list of a method with three or more parameters, as text like "Int32 r, Int32
	/// g, Int32 b", is a candidate clump; only clumps that more than one method takes are reported.
	/// </summary>
	internal class DataClumpsScanner : SmellScanner {
		public override ICollection Values {
			get { return Reported(); }
		}

		public override object Value {
			get { return Reported(); }
		}

		public override void OnMethodBody(MethodBody body) {
			MethodDefinition md = body.Method;
			if (md.Parameters.Count < 3)
				return;

			string[] parameters = new string[md.Parameters.Count];
			for (int i = 0; i < parameters.Length; i++)
				parameters[i] = md.Parameters[i].ParameterType.Name + " " + md.Parameters[i].Name;
			string key = string.Join(", ", parameters);

			DataClumpsSmell dcs = (DataClumpsSmell)m_classes[key];
			if (dcs == null) {
				dcs = new DataClumpsSmell();
				dcs.Clumps = key;
				m_classes[key] = dcs;
			}
			// Frequency counts the methods, Klasses the classes that hold them, each once.
			dcs.Frequency++;
			string klass = CodeProperties.GetClassName(md.DeclaringType);
			if (!dcs.Klasses.Contains(klass))
				dcs.Klasses.Add(klass);
		}

		private Hashtable Reported() {
			Hashtable reported = new Hashtable();
			foreach (DataClumpsSmell dcs in m_classes.Values) {
				if (dcs.Frequency > 1)
					reported[dcs.Clumps] = dcs;
			}
			return reported;
		}

		Hashtable m_classes = new Hashtable();
	}
}
