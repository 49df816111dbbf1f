using System;
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;
using FieldStat.CodeModel;


namespace NosePrintsScanner.SmellScanners
{
	/// <summary>
	/// Maps each non-System parameter type to the names of the methods taking it, skipping
	/// parameters of the method's own declaring type.
	/// </summary>
	internal class TypesAsParameters : SmellScanner
	{
		private Hashtable m_classes = new Hashtable();

		public override ICollection Values
		{
			get { return m_classes; }
		}
	
		public override object Value
		{
			get { return m_classes; }
		}
	
		public override void OnMethodBody(MethodBody body)
		{
			foreach (ParameterDefinition curParam in body.Method.Parameters)
			{
				string fullTypeName = curParam.ParameterType.FullName;
				// Any type whose name starts with "System" is skipped, along with the method's own
				// declaring type.
				if (fullTypeName.StartsWith("System") || (body.Method.DeclaringType == curParam.ParameterType)) continue;
				if (!m_classes.Contains(fullTypeName)) m_classes[fullTypeName] = new ArrayList();
				ArrayList curMethods = (ArrayList)m_classes[fullTypeName];
				curMethods.Add(body.Method.Name);
			}
		}	
	}
}
