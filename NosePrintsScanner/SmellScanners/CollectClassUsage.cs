/*
 * Builds a map from each called type's full name to the set of types whose methods call it. It
 * adds one entry per non-system method call.
 */
namespace NosePrintsScanner.SmellScanners {
	using System;
	using System.Collections;
	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;
	using Mono.Cecil.Cil;

	//
	// Collect client classes based on the client <=> service relationship
	//
	// key: service
	// value: array of client classes
	internal class CollectClassUsage : SmellScanner {
		public override ICollection Values {
			get { return m_classes; }
		}

		public override object Value {
			get { return m_classes; }
		}

		/// <summary>
		/// The inner Hashtable maps each client name to itself, so repeated calls from the same
		/// client type leave the set unchanged.
		/// </summary>
		private void Augment(string type, string clientType) {
			if (!m_classes.Contains(type))
				m_classes[type] = new Hashtable();

			Hashtable ht = (Hashtable)m_classes[type];
			ht[clientType] = clientType;
		}

		public override void OnMethodCall(MethodDefinition callingContext, MethodReference methodCall, string callTypeName, string callMethodName, bool isSystem, bool isExternal, Instruction call) {
			if (isSystem) return;
			Augment(methodCall.DeclaringType.FullName, callingContext.DeclaringType.FullName);
		}


		Hashtable m_classes = new Hashtable();
	}
}
