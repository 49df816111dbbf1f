/*
 * Groups methods by class name plus method name, so overloads share one LongParameterListSmell,
 * and appends each method's parameter count to it. OnType runs every method of the type through
 * CollectParameters, then recomputes the maximum and minimum of every entry collected so far, not
 * only the current type's.
 */
using System;
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;
using FieldStat.CodeModel;

namespace NosePrintsScanner.SmellScanners
{
	public class LongParameterListScanner: SmellScanner
	{
		private Hashtable m_methods = new Hashtable();

		public override ICollection Values
		{
			get { return m_methods; }
		}
	
		public override object Value
		{
			get { return m_methods; }
		}
	
		public override void OnType(TypeDefinition type)
		{
			foreach (MethodDefinition md in type.Methods)
			{
				CollectParameters(md);
			}
            
			foreach (LongParameterListSmell curSmell in m_methods.Values)
			{
				// For example, overloads Foo(a) and Foo(a, b, c) leave Parameters as [1, 3],
				// giving MaxParameters 3 and MinParameters 1.
				curSmell.MaxParameters = Max(curSmell.Parameters);
				curSmell.MinParameters = Min(curSmell.Parameters);
			}
		}

		public void CollectParameters(MethodDefinition md)
		{
			string methodName = CodeProperties.GetClassName(md.DeclaringType) + "." + md.Name;
			LongParameterListSmell curSmell = null;
            if (!m_methods.Contains(methodName))
            {
                curSmell = new LongParameterListSmell();
                curSmell.Name = md.Name;
                m_methods[methodName] = curSmell;
            }
            // The entry is fetched from the table whether it was just created or already there.
            curSmell = (LongParameterListSmell) m_methods[methodName];
			curSmell.AddParameter(md.Parameters.Count);
		}
  
      /// <summary>
      /// Reads the first element without a check; each list here holds at least one count because
      /// CollectParameters adds one when it creates an entry.
      /// </summary>
      private int Max(IList list)
      {
         int max = (int) list[0];
         foreach (int val in list)
         {
               if (val > max) max = val;
         }
         return max;
      }  
      private int Min(IList list)
      {
         int min = (int) list[0];
         foreach (int val in list)
         {
               if (val < min) min = val;
         }
         return min;
      }
		
	}
}
