namespace NosePrintsScanner.SmellScanners {
	using System.Collections;
	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;
	using Mono.Cecil.Cil;

	internal class DataClumpsScanner : SmellScanner {
		public override ICollection Values {
			get { return m_classes; }
		}

		public override object Value {
			get { return m_classes; }
		}

		public override void OnMethodBody(MethodBody body) {
			MethodDefinition md = body.Method;
			string key = CodeProperties.GetFullName(md);
			DataClumpsSmell dcs = new DataClumpsSmell();
			dcs.Frequency = 0;
			// Every method body gets an entry with frequency 0 and this placeholder text.
			dcs.Clumps = "Not Implemented";
			
			m_classes[key] = dcs;
		}

		Hashtable m_classes = new Hashtable();
	}
}
