/*
 * Builds one DataClassSmell per visited type, recording its fields plus properties, its fields
 * typed from System.Windows.Forms, and its methods other than property getters and setters. The
 * table given at construction, keyed by type full name, supplies any extractable-method list;
 * results sit in one Hashtable that both Values and Value return.
 */
using System;
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;
using FieldStat.CodeModel;


namespace NosePrintsScanner.SmellScanners
{
	internal class DataClassScanner : SmellScanner
	{
		private Hashtable m_typesAsParameters;
		private Hashtable m_classes = new Hashtable();
	
        
        internal DataClassScanner(Hashtable typesAsParameters)
        {
            m_typesAsParameters = typesAsParameters;
        }
		public override ICollection Values
		{
			get { return m_classes; }
		}
	
		public override object Value
		{
			get { return m_classes; }
		}
	
		public override void OnType(TypeDefinition type)
        {
            string className = CodeProperties.GetClassName(type);
            DataClassSmell curSmell = new DataClassSmell();
            curSmell.Name = type.Name;
            
            curSmell.Variables = type.Fields.Count + type.Properties.Count;
            foreach (FieldDefinition curField in type.Fields)
            {
                if (curField.FieldType.FullName.StartsWith("System.Windows.Forms")) curSmell.FormVariables++;
            }

			int methodCount = 0;
            foreach (MethodDefinition curMethod in type.Methods)
			{
				// Only accessors whose semantics are exactly Getter or Setter are skipped, so
				// event add and remove methods still count.
				if (curMethod.SemanticsAttributes == MethodSemanticsAttributes.Getter || curMethod.SemanticsAttributes == MethodSemanticsAttributes.Setter) continue;
				methodCount++;
			}
            curSmell.Methods = methodCount;
			if (m_typesAsParameters.Contains(type.FullName)) curSmell.ExtractableMethods = (ArrayList)m_typesAsParameters[type.FullName];
            // A later type mapping to the same class name replaces the earlier entry.
            m_classes[className] = curSmell;
		}			
	}
}
