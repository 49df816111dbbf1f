using System;
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;
using FieldStat.CodeModel;

namespace NosePrintsScanner.SmellScanners
{
		
	
	/// <summary>
	/// Records per class the field and property counts and the instruction count of each method and
	/// constructor with a body.
	/// </summary>
	internal class LargeClassScanner : SmellScanner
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
	
		public override void OnType(TypeDefinition type)
		{
			string typeName = CodeProperties.GetClassName(type);
			LargeClassSmell curSmell = new LargeClassSmell();
			curSmell.Name = type.Name;
			curSmell.Variables = type.Fields.Count + type.Properties.Count;
			foreach (FieldDefinition curField in type.Fields)
            {
                if (curField.FieldType.FullName.StartsWith("System.Windows.Forms")) curSmell.FormVariables++;
            }
			
			// Merge down lists
			ArrayList allMethods = new ArrayList();
			// Methods holds the constructors too, so one list covers both.
			allMethods.AddRange(type.Methods);
			
			foreach (MethodDefinition curMethod in allMethods)
			{
				// Abstract and extern methods have no body; accessors are excluded as trivial.
				if (curMethod.Body == null || curMethod.SemanticsAttributes == MethodSemanticsAttributes.Getter 
					|| curMethod.SemanticsAttributes == MethodSemanticsAttributes.Setter)  continue;
				int instructionCount = curMethod.Body.Instructions.Count;
				// Exclude Form.InitializeComponent from the analysis
				if (curMethod.Name == "InitializeComponent" && type.BaseType.FullName.StartsWith("System.Windows.Forms")) continue;
				
				curSmell.MethodCounts.Add(instructionCount);	
			}

			m_classes[typeName] = curSmell;
		}						
	}
}
