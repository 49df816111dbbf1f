/*
 * Finds locals and parameters of primitive or string type that feed directly into a method call.
 * OnMethodBody splits the method's IL into blocks, builds pop trees per block and visits every
 * node; a local or argument load whose parent is call or callvirt goes to Augment. Each record is
 * a PrimitiveObessionSmell keyed by name and type, counting locations, called operations and
 * declaring classes, in one Hashtable that Values and Value return.
 */
using System;
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;
using CILFlow;
using FieldStat.CodeModel;


namespace NosePrintsScanner.SmellScanners
{
	public class PrimitiveObessionScanner : SmellScanner
	{
		private Hashtable m_prims = new Hashtable();

		public override ICollection Values
		{
			get { return m_prims; }
		}
	
		public override object Value
		{
			get { return m_prims; }
		}
		/// <summary>
		/// Maps a few called-method names to operator-style labels, such as get_Length to "Length"
		/// and any method named Concat to "+".
		/// </summary>
		private string PrettyUpName(string method) {
			if (method == "get_Length") return "Length";
			
			if (method == "op_Inequality") return "!=";
			
			if (method == "op_Equality") return "==";
			
			if (method == "Concat") return "+";
			
			return method;
		}

		private static bool IsPrimitiveType(TypeReference type)
		{
			switch (type.FullName)
			{
				case "System.Boolean":
				case "System.Byte":
				case "System.SByte":
				case "System.Int16":
				case "System.UInt16":
				case "System.Int32":
				case "System.UInt32":
				case "System.Int64":
				case "System.UInt64":
				case "System.IntPtr":
				case "System.UIntPtr":
				case "System.Char":
				case "System.Double":
				case "System.Single":
					return true;
			}
			return false;
		}
		
		private void Augment(string name, TypeReference varType, MethodReference mr, MethodDefinition location ) {
			// The key joins variable name and short type name, so "count" of Int32 becomes
			// "count.Int32" and same-named variables of one type in different methods share a
			// record.
			string uniqueVarName = name + "." + varType.Name;
			if (!m_prims.Contains(uniqueVarName)) {
				m_prims[uniqueVarName] = new PrimitiveObessionSmell(name, varType);
			}
			PrimitiveObessionSmell curPrim = (PrimitiveObessionSmell)m_prims[uniqueVarName];
			curPrim.Locations++;
			IncrementByOne(curPrim.OperationCounts, PrettyUpName(mr.Name));
			IncrementByOne(curPrim.Klasses, location.DeclaringType.FullName);
		}
		
		public override void OnMethodBody(MethodBody body)
		{
			MethodDefinition md =  body.Method;
				
			CILFlowGraph flow = CILMethodBlockConstructor.ConstructFlow(md);

			PopTree.VisitPopTree visitProc = null;

			foreach (CILInstructionBlock block in flow.Blocks)
			{
				PopTreeList list = PopTreeListBuilder.Construct(md,block);
				foreach (PopTree rootTree in list.PopTrees)
				{
					// The delegate is created on first use and reused for every tree of this
					// method body.
					rootTree.Visit(visitProc ?? (visitProc = delegate(PopTree tree, PopTree parent) {
						// A root node has no consumer, so it cannot be a call argument.
						if (parent == null) return;
							
						string varName = null;
						TypeReference varType = null;
						// The prefix match also catches address loads such as ldloca.
						if (tree._instruction.OpCode.Name.StartsWith("ldloc"))
						{
							VariableReference vr = (VariableReference) CILUtil.Entity.GetLocalOperand(md,tree._instruction);
							if (vr == null) return;
							varName = vr.Name;
							varType = vr.VariableType;
						} 
								
						if (tree._instruction.OpCode.Name.StartsWith("ldarg"))
						{
							ParameterReference pr = (ParameterReference) CILUtil.Entity.GetParameterOperand(md,tree._instruction);
							if (pr == null) return;
							varName = pr.Name;
							varType = pr.ParameterType;
						}
							
						if (varType == null || varName == null) return;
					
						if (IsPrimitiveType(varType) == false && varType.FullName != "System.String") return;
							
						OpCode traceCode = parent._instruction.OpCode;
						// Only direct call arguments are recorded; a primitive consumed by
						// arithmetic or a branch is ignored.
						if (traceCode == OpCodes.Call || traceCode == OpCodes.Callvirt)
						{
							MethodReference mr = (MethodReference) parent._instruction.Operand;
							Augment(varName,varType,mr,md);
						}
					}));
				}
			}
		}
	}
}
