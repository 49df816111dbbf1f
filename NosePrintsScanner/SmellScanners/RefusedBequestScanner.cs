using Mono.Cecil;
using Mono.Cecil.Cil;
using FieldStat.CodeModel;
using CILFlow;
using System;
using System.Collections;
using System.Reflection;

namespace NosePrintsScanner.SmellScanners
{
	/// <summary>
	/// Records, for each class with a non-Object base or any interface, how each concrete virtual
	/// or interface method is implemented: "throw", "null", "0", or "R" for anything else.
	/// </summary>
	public class RefusedBequestScanner : SmellScanner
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
	
        private bool IsInterfaceMethod(MethodDefinition md, TypeDefinition type)
        {
            foreach (TypeReference i in type.Interfaces)
            {
                // This inspects the reflection type of the reference object itself, not the
                // interface's own methods.
                var member = i.GetType().FindMembers(MemberTypes.Method, BindingFlags.Public, Type.FilterName, md.Name);
                if (member.Length > 0) return true;
            }

            return false;
        }
        
		private string ParentName(TypeDefinition type, TypeReference parent) {
			if (type.Interfaces.Count > 0) {
				// An Object base is left out, so a class deriving from Object and implementing IA
				// and IB is reported as "IA,IB".
				string p_name = parent.Name == "Object" ? "" : parent.Name + ",";
				string[] t_names = new string[type.Interfaces.Count];
				int i = 0;
				foreach (TypeReference t in type.Interfaces) {
					t_names[i] = t.Name;
					i++;
				}
				return p_name + String.Join(",", t_names);
			}
			return parent.Name;
		} 
        
		public override void OnType(TypeDefinition type)
		{
			if (type.IsInterface) return;
			
			// Plain classes with neither a base class nor an interface cannot refuse a bequest and
			// are skipped.
			if ((type.BaseType.FullName != "System.Object") || (type.Interfaces.Count > 0))
			{
				RefusedBequestSmell curRefusal = new RefusedBequestSmell();
				curRefusal.Name = type.Name;
				curRefusal.Parent = ParentName(type, type.BaseType);
				foreach (MethodDefinition md in type.Methods)
				{
					// Requiring a body excludes abstract methods.
					if ((md.IsVirtual && md.Body != null) || ( IsInterfaceMethod(md, type) && md.Body != null )) //Don't count abstract methods
					{
						// "null" and "0" need the exact two-block shape; anything else is "R".
						if (Throw(md)) curRefusal.Overrides.Add("throw");
						else if (ReturnNull(md)) curRefusal.Overrides.Add("null");
						else if (ReturnZero(md)) curRefusal.Overrides.Add("0");
						else curRefusal.Overrides.Add("R");
					}					
				}	
				// Classes with no qualifying methods are not stored.
				if (curRefusal.Overrides.Count > 0)
				{
					m_classes[type.FullName] = curRefusal;
				}
			}
		}

		private bool Throw(MethodDefinition md)
		{
			CILFlowGraph flow = CILMethodBlockConstructor.ConstructFlow(md);
			// Only a single-block method ending in throw counts, so any guarded throw is treated
			// as a real implementation.
			if(flow.Blocks.Length == 1 && flow.Blocks[0].End.OpCode == OpCodes.Throw)
			{
				return true; 
			}
			return false;
		}

		/// <summary>
		/// Confirms that the root trees, their children included, hold each allowed opcode exactly
		/// once and no other opcode.
		/// </summary>
		private bool MustHaveOneAndOnlyOne(PopTreeList list, OpCode[] allowedCodes)
		{
			Hashtable counts = new Hashtable();
			foreach (OpCode code in allowedCodes)
			{
				counts[code.ToString()] = 0;
			}

			bool onlyAllowed = true;
			foreach (PopTree tree in list.PopTrees)
			{
				tree.Visit(delegate(PopTree node, PopTree parent)
				{
					string lookFor = node._instruction.OpCode.ToString();
					if (!counts.Contains(lookFor)) onlyAllowed = false;
					else IncrementByOne(counts, lookFor);
				});
			}
			if (!onlyAllowed) return false;

			// Make sure we only counted things once
			foreach (OpCode code in allowedCodes)
			{
				if ( (int)counts[code.ToString()] != 1 ) return false;
			}

			return true;
		}
		
		private bool ReturnZero(MethodDefinition md)
		{
			CILFlowGraph flow = CILMethodBlockConstructor.ConstructFlow(md);
			if(flow.Blocks.Length == 2 && flow.Blocks[1].End.OpCode == OpCodes.Ret)
			{
				PopTreeList fir = PopTreeListBuilder.Construct(md,flow.Blocks[0]);
				// Matches the unoptimised shape "ldc.i4.0; stloc.0; br.s" then "ldloc.0; ret" that
				// a debug compiler emits for "return 0".
				if (!MustHaveOneAndOnlyOne(fir, new OpCode[] {OpCodes.Nop, OpCodes.Ldc_I4_0, OpCodes.Stloc_0, OpCodes.Br_S} )) return false;
			
				PopTreeList sec = PopTreeListBuilder.Construct(md,flow.Blocks[1]);
				if (!MustHaveOneAndOnlyOne(sec, new OpCode[] {OpCodes.Ldloc_0, OpCodes.Ret} )) return false;
				return true;
			}
			return false;
		}
        
		private bool ReturnNull(MethodDefinition md)
		{
			CILFlowGraph flow = CILMethodBlockConstructor.ConstructFlow(md);
			if(flow.Blocks.Length == 2 && flow.Blocks[1].End.OpCode == OpCodes.Ret)
			{
				PopTreeList fir = PopTreeListBuilder.Construct(md,flow.Blocks[0]);
				if (!MustHaveOneAndOnlyOne(fir, new OpCode[] {OpCodes.Nop, OpCodes.Ldnull, OpCodes.Stloc_0, OpCodes.Br_S} )) return false;
			
				PopTreeList sec = PopTreeListBuilder.Construct(md,flow.Blocks[1]);
				if (!MustHaveOneAndOnlyOne(sec, new OpCode[] {OpCodes.Ldloc_0, OpCodes.Ret} )) return false;
				return true;
			}
			return false;
		}	
	}
}
