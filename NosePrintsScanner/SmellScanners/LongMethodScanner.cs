using System.Collections;
using System.IO;
using System.Text;
using Mono.Cecil;
using Mono.Cecil.Cil;
using FieldStat.CodeModel;
using CILFlow;

namespace NosePrintsScanner.SmellScanners
{
	/// <summary>
	/// Measures method length as the number of statement trees across all flow blocks, not raw
	/// instructions. It can also write the control-flow graph as a DOT file.
	/// </summary>
	internal class LongMethodScanner : SmellScanner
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
	
		/// <summary>
		/// Each root pop tree is taken as one source-level statement, for example "x = a + b;"
		/// counts as 1.
		/// </summary>
		private int CountStatements(MethodDefinition md)
		{
			CILFlowGraph flow  = CILMethodBlockConstructor.ConstructFlow(md);
			int numStatements = 0;
			foreach (CILInstructionBlock block in flow.Blocks)
			{
                        PopTreeList list = PopTreeListBuilder.Construct(md,block);
                        foreach (PopTree rootTree in list.PopTrees)
                        {
                          numStatements++;
                        }
			}
			return numStatements;
		}
            
		private bool IsBooleanBinaryOperator(Instruction i)
			{
					  switch (i.OpCode.Code)
				  {
					  case Code.And:
				  case Code.Or:
				  case Code.Ceq:
					  case Code.Cgt:
				  case Code.Cgt_Un:
				  case Code.Clt: 
				  case Code.Clt_Un:
						 return true;
				  }
			return false;
			}
		
		private bool IsBooleanUnaryOperator(Instruction i)
		{
				  switch (i.OpCode.Code)
			  {
				case Code.Not:
				  case Code.Ckfinite:
						return true;
			  }
		return false;
		}
		
		private string FormatBooleanBinaryOperator(PopTree op, MethodDefinition md)
		{
			// The IL opcode name is used as the operator text, for example " ceq ". The pops run in
			// reverse, so [1] is the left operand.
			string code_op = " " + op._instruction.OpCode.Name + " ";
			return FormatStatement((PopTree)op._PopList[1],md) + code_op + FormatStatement((PopTree) op._PopList[0],md);
		}
		
		private string FormatIsInst(PopTree op, MethodDefinition md) 
		{
			return FormatStatement((PopTree)op._PopList[0],md) + " is typeof(" + GetEntity(md,op._instruction)  + ")";
		}
		
		private string FormatBooleanUnaryOperator(PopTree op, MethodDefinition md)
		{
			string code_op = " " + op._instruction.OpCode.Name + " ";
			return code_op + FormatStatement((PopTree)op._PopList[0],md);
		}
		
		/// <summary>
		/// The check order matters: calls and stelem begin with "st" or match other tests, so the
		/// generic "st" assignment test must stay last.
		/// </summary>
		private string FormatStatement(PopTree tree, MethodDefinition md)
		{
			// check if call
			if (CodeProperties.IsMethodCall(tree._instruction)) return FormatCall(tree,(MethodReference) GetEntity(md,tree._instruction),md);
			
			// If we have a stelem
			if (tree._instruction.OpCode.Name.StartsWith("stelem")) return FormatIndex(tree,md);
			
			if (tree._instruction.OpCode == OpCodes.Castclass) {
				return FormatCastClass(tree, md);
			}

			if (tree._instruction.OpCode == OpCodes.Pop) {
				return FormatStatement((PopTree)tree._PopList[0],md);
			}

			if (IsBooleanBinaryOperator(tree._instruction)) {
				return FormatBooleanBinaryOperator(tree,md);
			}

			if (tree._instruction.OpCode == OpCodes.Isinst) {
				return FormatIsInst(tree,md);
			}
					                 
			if (IsBooleanUnaryOperator(tree._instruction))
			{
				return FormatBooleanUnaryOperator(tree,md);
			}
			if (tree._instruction.OpCode.Name.StartsWith("ldelem"))
			{
				return FormatIndexGet(tree,md);
			}

			// Start loc or starg 
			if (tree._instruction.OpCode.Name.StartsWith("st")) return FormatAssignment(tree,md);
			
			return FormatAnything(tree,md);
		}

		private string FormatCastClass(PopTree cast, MethodDefinition md)
		{
			TypeReference t = (TypeReference)GetEntity(md,cast._instruction);
			return "(" + t.Name + ")" + FormatStatement((PopTree)cast._PopList[0],md);
		}

		/// <summary>
		/// The stelem stack order is array, index, value, so the pops run in reverse: [2] is the
		/// array and [0] is the value.
		/// </summary>
		private string FormatIndex(PopTree index, MethodDefinition md)
		{
			string arr = EntityHelper.GetLocalEntityName(GetEntity(md,((PopTree)index._PopList[2])._instruction));
			string indexWith = FormatStatement((PopTree)index._PopList[1],md);
			return arr + "[" + indexWith + "] = " + FormatStatement((PopTree)index._PopList[0],md);		
		}
		
		private string FormatIndexGet(PopTree index, MethodDefinition md)
		{
			string arr = EntityHelper.GetLocalEntityName(GetEntity(md,((PopTree)index._PopList[1])._instruction));
			string indexWith = FormatStatement((PopTree)index._PopList[0],md);
			return arr + "[" + indexWith + "]";		
		}

		private string FormatAssignment(PopTree assign, MethodDefinition md)
		{
			string loc = EntityHelper.GetLocalEntityName(GetEntity(md,assign._instruction));
			// An assignment with no popped value comes from a join of branches and is rendered as
			// a placeholder.
			if (assign._PopList.Count == 0) return loc + "=conditional assignment...";
			return loc + "=" + FormatStatement((PopTree)assign._PopList[0],md);
		}

		private string FormatCall(PopTree call, MethodReference mr, MethodDefinition md)
		{
			if (mr.Name == ".ctor")
			{
				string ret = "new " + mr.DeclaringType.FullName + "(";
				ret = FormatCallArgs(call,mr,md,ret,call._PopList.Count);
				// Special case for String because we don't remove the blank that starts the constructor
				ret += ")";
				return ret;
			}	
		
			if (mr.HasThis)
			{
				string ret = FormatMemberAccess(call.LastChild,md) + mr.Name + "(";
				// The last pop is the receiver, so it is left out of the argument list.
				ret = FormatCallArgs(call,mr,md,ret,call._PopList.Count - 1); // Last one is member access
				ret += ")";
				return ret;
			}
			else
			{
				string ret = mr.Name + "(";
				ret = FormatCallArgs(call,mr,md,ret,call._PopList.Count);
				ret += ")";
				return ret;
			}
			
		}
		
		private string FormatCallArgs(PopTree call, MethodReference mr, MethodDefinition md, string stat, int count)
		{
			// The count of pops decides whether arguments exist, while the count passed in decides
			// how many are printed. The pops run in reverse, so the first argument is at count - 1.
			if (call._PopList.Count > 0)
			{
				string[] args = new string[count];
				for (int i = 0; i < count; i++)
				{
					args[i] = FormatStatement((PopTree)call._PopList[count - 1 - i],md);
				}
				stat += string.Join(",",args);
			}
			return stat;
		}
		
		private string FormatMemberAccess(PopTree member, MethodDefinition md)
		{
			if (member == null) return ""; // Static access?  not sure what this looks like
			object operand = GetEntity(md,member._instruction);
			if (operand == null) return "this.";
			string name = EntityHelper.GetLocalEntityName(operand);
			return name + ".";
		}
		
		private string FormatPopTree(PopTree tree, MethodDefinition md)
		{
			return FormatStatement(tree,md);
		}
		
		private string FormatAnything(PopTree t, MethodDefinition md)
		{
			return EntityHelper.GetInstruction(t._instruction,md);
		}
		
		private void ToDot(MethodDefinition md, string info)
		{
			string methodName = CodeProperties.GetClassName(md.DeclaringType) + "." + CodeProperties.GetMethodNameWithParametersTight(md, true);
			// Strips characters that are awkward in file names; methods with the same name
			// overwrite each other's file in the working directory.
			string localMethodName = md.Name.Replace(".","").Replace("<","anon_").Replace(">","_anon");
			StreamWriter file = new StreamWriter(localMethodName + ".dot");
			file.WriteLine("//" + methodName); 
			file.WriteLine("//" + md.DeclaringType.Module.FullyQualifiedName);
			file.Write(info);
			file.Close();
		}
		
		private void OutputDotFile(MethodDefinition md, CILFlowGraph flow)
		{
			ToDot(md,FlowToDot(md,flow));
		}
		
/**************** ASTToDOT ****************/
		private string Quote(CILInstructionBlock block, MethodDefinition md)
		{
			StringBuilder sb = new StringBuilder();
			// Hash codes serve as node ids, so they must stay stable between the node and edge
			// passes.
			sb.Append(block.GetHashCode()).Append("[label=");
			sb.Append("\"");
			PopTreeList list = PopTreeListBuilder.Construct(md, block);
			foreach(PopTree tree in list.PopTrees) {
			  // The escaped "\n" is a DOT line break inside the label.
			  sb.Append(FormatPopTree(tree, md) + ";\\n");
			}
			sb.AppendLine("\"];");
			return sb.ToString();
		}

		public string FlowToDot(MethodDefinition md, CILFlowGraph flow) 
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("digraph G {");
			
			// Print all nodes
			foreach(CILInstructionBlock block in flow.Blocks)
			{
				sb.AppendLine(Quote(block,md));
			}
			// Print all edges
			foreach(CILInstructionBlock block in flow.Blocks)
			{
				foreach(CILInstructionBlock child in block.Children)
				{
					sb.AppendLine(block.GetHashCode() + "->" + child.GetHashCode() + ";");
				}
			}
			sb.AppendLine("}");	      	
			return sb.ToString();
		}	
		public override void OnMethodBody(MethodBody body)
		{
			LongMethodSmell curSmell = new LongMethodSmell();
			curSmell.Name = body.Method.Name;
			curSmell.Length = CountStatements(body.Method);
			int index = 0;
			foreach (Instruction i in body.Instructions)
			{
				// Marks the instruction positions that end a block, used to show block boundaries.
				if (CILUtil.CodeProperties.IsBlockEnd(i)) curSmell.MarkIndices[index] = 1;
				index++;
			}

			m_classes[CodeProperties.GetFullName(body.Method)] = curSmell;
		}

	}
}
