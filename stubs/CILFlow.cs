// Stand-in for the outside CILFlow library, which can't be had: only the members that the scanner
// calls, written from its callers.
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace CILFlow
{
	public class CILInstructionBlock
	{
		internal ArrayList Instructions = new ArrayList();

		/// <summary>
		/// The successor blocks.
		/// </summary>
		public ArrayList Children = new ArrayList();

		public Instruction End
		{
			get { return (Instruction)Instructions[Instructions.Count - 1]; }
		}
	}

	public class CILFlowGraph
	{
		/// <summary>
		/// The method's basic blocks in instruction order.
		/// </summary>
		public CILInstructionBlock[] Blocks;
	}

	public class CILMethodBlockConstructor
	{
		/// <summary>
		/// Leaders are the first instruction, every branch or switch target and every instruction
		/// after a block end.
		/// </summary>
		public static CILFlowGraph ConstructFlow(MethodDefinition md)
		{
			Hashtable leaders = new Hashtable();
			foreach (Instruction i in md.Body.Instructions)
			{
				foreach (Instruction target in Targets(i)) leaders[target] = target;
				if (CILUtil.CodeProperties.IsBlockEnd(i) && i.Next != null) leaders[i.Next] = i.Next;
			}

			ArrayList blocks = new ArrayList();
			Hashtable blockOf = new Hashtable();
			CILInstructionBlock block = null;
			foreach (Instruction i in md.Body.Instructions)
			{
				if (block == null || leaders.Contains(i))
				{
					block = new CILInstructionBlock();
					blocks.Add(block);
					blockOf[i] = block;
				}
				block.Instructions.Add(i);
			}

			foreach (CILInstructionBlock b in blocks)
			{
				Instruction end = b.End;
				foreach (Instruction target in Targets(end)) b.Children.Add(blockOf[target]);
				FlowControl f = end.OpCode.FlowControl;
				bool fallsThrough = f != FlowControl.Branch && f != FlowControl.Return && f != FlowControl.Throw;
				if (fallsThrough && end.Next != null) b.Children.Add(blockOf[end.Next]);
			}

			CILFlowGraph graph = new CILFlowGraph();
			graph.Blocks = (CILInstructionBlock[])blocks.ToArray(typeof(CILInstructionBlock));
			return graph;
		}

		private static Instruction[] Targets(Instruction i)
		{
			if (i.Operand is Instruction) return new Instruction[] { (Instruction)i.Operand };
			if (i.Operand is Instruction[]) return (Instruction[])i.Operand;
			return new Instruction[0];
		}
	}

	public class PopTree
	{
		public Instruction _instruction;

		/// <summary>
		/// The popped operands, top of the stack first.
		/// </summary>
		public ArrayList _PopList = new ArrayList();

		public delegate void VisitPopTree(PopTree tree, PopTree parent);

		public PopTree(Instruction instruction)
		{
			_instruction = instruction;
		}

		public PopTree LastChild
		{
			get { return _PopList.Count == 0 ? null : (PopTree)_PopList[_PopList.Count - 1]; }
		}

		/// <summary>
		/// This node, then its LastChild, downwards, while each node's opcode is in codes;
		/// outermost first.
		/// </summary>
		public ArrayList FilteredTops(OpCode[] codes)
		{
			ArrayList tops = new ArrayList();
			for (PopTree t = this; t != null && System.Array.IndexOf(codes, t._instruction.OpCode) >= 0; t = t.LastChild)
				tops.Add(t);
			return tops;
		}

		public void Visit(VisitPopTree visitor)
		{
			Visit(visitor, null);
		}

		private void Visit(VisitPopTree visitor, PopTree parent)
		{
			visitor(this, parent);
			foreach (PopTree child in _PopList) child.Visit(visitor, this);
		}
	}

	public class PopTreeList
	{
		/// <summary>
		/// The block's root expression trees, in instruction order.
		/// </summary>
		public ArrayList PopTrees = new ArrayList();
	}

	public class PopTreeListBuilder
	{
		/// <summary>
		/// Replays the evaluation stack over the block: each instruction pops its operands and
		/// becomes their parent. One that pushes nothing, or is left on the stack at the block's
		/// end, is a root.
		/// </summary>
		public static PopTreeList Construct(MethodDefinition md, CILInstructionBlock block)
		{
			PopTreeList list = new PopTreeList();
			ArrayList stack = new ArrayList();
			foreach (Instruction i in block.Instructions)
			{
				PopTree tree = new PopTree(i);
				int pops = i.OpCode.StackBehaviourPop == StackBehaviour.PopAll ? stack.Count : Pops(md, i);
				for (int n = 0; n < pops && stack.Count > 0; n++)
				{
					tree._PopList.Add(stack[stack.Count - 1]);
					stack.RemoveAt(stack.Count - 1);
				}
				int pushes = Pushes(i);
				if (pushes == 0) list.PopTrees.Add(tree);
				for (int n = 0; n < pushes; n++) stack.Add(tree);
			}
			list.PopTrees.AddRange(stack);
			return list;
		}

		private static int Pops(MethodDefinition md, Instruction i)
		{
			if (i.OpCode.StackBehaviourPop != StackBehaviour.Varpop)
			{
				string name = i.OpCode.StackBehaviourPop.ToString();
				return name == "Pop0" ? 0 : name.Split('_').Length;
			}
			if (i.OpCode.Code == Code.Ret) return md.ReturnType.FullName == "System.Void" ? 0 : 1;
			IMethodSignature callee = (IMethodSignature)i.Operand;
			int pops = callee.Parameters.Count;
			if (callee.HasThis && i.OpCode.Code != Code.Newobj) pops++;
			if (i.OpCode.Code == Code.Calli) pops++;
			return pops;
		}

		private static int Pushes(Instruction i)
		{
			switch (i.OpCode.StackBehaviourPush)
			{
				case StackBehaviour.Push0: return 0;
				case StackBehaviour.Push1_push1: return 2;
				case StackBehaviour.Varpush:
					return ((IMethodSignature)i.Operand).ReturnType.FullName == "System.Void" ? 0 : 1;
			}
			return 1;
		}
	}

	public class TypedToken
	{
		public Instruction Instruction;
	}
}
