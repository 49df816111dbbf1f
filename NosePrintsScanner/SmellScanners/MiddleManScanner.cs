/*
 * Flags types whose methods mostly touch entities of other types. For each public or internal-call
 * method with a body, GetEntities splits the touched entities into family and foreign lists. A
 * method whose family share is below a quarter counts as an empty feature. The type is stored
 * under its full name only when it has an empty feature, together with its known clients and
 * per-method counts of foreign services.
 */
namespace NosePrintsScanner.SmellScanners {
	using System;
	using System.Collections;
	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;

	internal class MiddleManScanner : SmellScanner {
		/// <summary>
		/// The CollectClassUsage must come from an earlier, finished scan, because OnType reads its
		/// table as a plain Hashtable.
		/// </summary>
		internal MiddleManScanner(CollectClassUsage usage) {
			m_usage = (Hashtable)usage.Values;
		}

		public override ICollection Values {
			get { return m_classes; }
		}

		public override object Value {
			get { return m_classes; }
		}

		private double Ratio(ArrayList familyList, ArrayList foreignList) {
			// This is the family share, e.g. 1 family and 3 foreign give 0.25. No family entities
			// give 0.
			return (familyList.Count == 0 ? 0 : (double)familyList.Count / (familyList.Count + foreignList.Count));
		}

		public override void OnType(TypeDefinition type) {
			MiddleManSmell mms = new MiddleManSmell();
			mms.Name = type.Name;

			foreach (MethodDefinition md in type.Methods) {
				if (md.Body == null) continue;

				if (! md.IsPublic && ! md.IsInternalCall) {
					continue;
				}

				object[] results = GetEntities(md, false);
				ArrayList family = (ArrayList)results[0];
				ArrayList foreign = (ArrayList)results[1];

				if (family.Count == 0 && foreign.Count == 0)
					continue;

				// Clients is set from the first-pass usage table when the type was ever called by
				// another type. It is the same list for every method.
				if (m_usage.Contains(type.FullName)) {
					Hashtable ht = (Hashtable)m_usage[type.FullName];
					mms.Clients = new ArrayList(ht.Values);
				}

				foreach (string s in Names(foreign)) {
					IncrementByOne(mms.Services, s);
				}


				double ratio = Ratio(family, foreign);
               

                string methodSignature = CILUtil.CodeProperties.GetMethodNameWithParametersTight(md, true);

                // A share of exactly 0.25 counts as working, so 1 family entity against 3 foreign
                // stays in WorkingFeatures.
                if (ratio < 0.25)
                    mms.EmptyFeatures.Add(methodSignature);
                else
                    mms.WorkingFeatures.Add(methodSignature);
			}

			if (mms.EmptyFeatures.Count > 0)
				m_classes[type.FullName] = mms;
		}

		private ArrayList Names(ArrayList types) {
			Hashtable ht = new Hashtable();

			foreach (TypeReference tr in types) {
				ht[tr.FullName] = tr.FullName;
			}

			return new ArrayList(ht.Values);
		}

		Hashtable m_usage;
		Hashtable m_classes = new Hashtable();
	}
}
