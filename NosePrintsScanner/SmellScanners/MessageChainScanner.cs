/*
 * Finds long chains of member accesses in method bodies and tallies them. Each basic block of a
 * method's flow graph is split into pop trees. Each tree is searched for its longest list of
 * calls, field loads, this-loads, element loads and boxes. Lists longer than three become dotted
 * text built by TokenStatement.GetName. That text keys a table holding frequency and per-class
 * counts.
 */
namespace NosePrintsScanner.SmellScanners {
	using System;
	using System.Collections;
	using FieldStat.CodeModel;
	using FieldStat.DataCollection;
	using Mono.Cecil;
	using Mono.Cecil.Cil;
	using CILFlow;
	using System.Text;

	using CILUtil;

	using OpCode = Mono.Cecil.Cil.OpCode;
	using OpCodes = Mono.Cecil.Cil.OpCodes;

	internal class MessageChainScanner : SmellScanner {
		public override ICollection Values {
			get { return m_messageChains; }
		}

		public override object Value {
			get { return m_messageChains; }
		}

		public override void OnMethodBody(MethodBody body) {
			CollectChains(body.Method);
		}

		private void CollectChains(MethodDefinition md) {
			CILFlowGraph flow = CILMethodBlockConstructor.ConstructFlow(md);
			foreach (CILInstructionBlock block in flow.Blocks) {
				PopTreeList pl = PopTreeListBuilder.Construct(md, block);
				foreach (PopTree pt in pl.PopTrees) {
					if (pt._instruction.OpCode == OpCodes.Nop)
						continue;

					ArrayList stacks = MaxChain(pt);
					// Only lists of four or more matching instructions are reported.
					if (stacks.Count > 3) {
						StringBuilder sb = new StringBuilder();
						stacks.Reverse();
						foreach (PopTree subPT in stacks) {
							sb.Append(TokenStatement.GetName(md, subPT._instruction));
						}

						string chain = sb.ToString();
						// Every non-empty GetName piece ends with a dot, so the trailing dot is
						// cut, e.g. "this.items.Count." becomes "this.items.Count".
						chain = chain.Remove(chain.Length - 1, 1);
						MessageChainSmell mcs = null;

						if (!m_messageChains.Contains(chain)) {
							mcs = new MessageChainSmell();
							mcs.Chain = chain;
							// Length counts the dot-separated parts, e.g. "this.items.Count" gives
							// 3. A static method piece such as "Math.Abs()." adds one more part.
							mcs.Length = chain.Split('.').Length;
							m_messageChains[chain] = mcs;
						}

						// The entry is read back whether it was just created or already there, so
						// a repeated chain only raises its counts.
						mcs = (MessageChainSmell)m_messageChains[chain];
						mcs.Frequency++;
						IncrementByOne(mcs.Klasses, md.DeclaringType.FullName);
					}
				}
			}
		}

		/// <summary>
		/// Performs a depth first traversal of the tree for the 
		/// maximal popped chain.
		/// </summary>
		/// <param name="tree"></param>
		/// <returns></returns>
		private ArrayList MaxChain(PopTree tree) {
			// A tree with no popped children gives an empty list. On ties the first subtree wins,
			// since only a strictly longer list replaces the current one.
			ArrayList list = new ArrayList();

			if (tree._PopList.Count == 0)
				return list;

			foreach (PopTree subTree in tree._PopList) {
				ArrayList sublist = subTree.FilteredTops(new OpCode[]{OpCodes.Call, 
									  OpCodes.Calli,
									  OpCodes.Callvirt,
									  OpCodes.Ldfld,
									  OpCodes.Ldsfld,
									  OpCodes.Ldarg_0,
									  OpCodes.Ldelem_Any,
									  OpCodes.Box
								  });

				if (sublist.Count > list.Count)
					list = sublist;
			}

			return list;
		}


		Hashtable m_messageChains = new Hashtable();
	}

	public class TokenStatement {

		public MethodDefinition MD;
		public ArrayList Tokens;

		public TokenStatement(ArrayList list, MethodDefinition md) {
			Tokens = list;
			MD = md;
		}

		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			foreach (object o in Tokens) {
				if (o is string)
					continue;

				TypedToken tt = (TypedToken)o;
				sb.Append(GetName(MD, tt.Instruction));
			}

			return sb.ToString();
		}



		/// <summary>
		/// Locals, parameters and fields give "name.". A this-load with no operand gives "this.".
		/// Type operands and other missing operands give "". Methods end with "()." and static ones
		/// are prefixed with their declaring type's name. Anything else falls back to ToString.
		/// </summary>
		public static string GetName(MethodDefinition md, Instruction i) {
			
			object subject = Operand(md, i);

			if (subject == null) {
				if (i.OpCode == OpCodes.Ldarg_0) return "this.";
				return "";
			}

			string name = null;

			if (subject is VariableReference) {
				VariableReference vd = (VariableReference)subject;
				name = vd.Name;
			}

			if (subject is ParameterReference) {
				ParameterReference pd = (ParameterReference)subject;
				name = pd.Name;
			}

			if (subject is FieldReference) {
				FieldReference fr = (FieldReference)subject;
				name = fr.Name;
			}

			if (subject is TypeReference) {
				return "";
			}

			if (name != null)
				return name + ".";

			if (subject is MethodReference) {
				MethodReference mr = (MethodReference)subject;
				string methodName = mr.Name;
				bool isAccessor = (methodName.StartsWith("get_") || methodName.StartsWith("set_"));

				if (isAccessor) {
					// This strips the get_ or set_ prefix, e.g. get_Count becomes Count, which
					// then ends with "." instead of "().".
					methodName = methodName.Remove(0, 4);
				}

				if (! mr.HasThis) {
					methodName = mr.DeclaringType.Name + "." + methodName;
				}

				return methodName + (isAccessor ? "." : "().");
			}

			return subject.ToString();
		}

		/// <summary>
		/// An operand that is itself an Instruction is turned into null, so GetName handles it like
		/// an instruction with no operand.
		/// </summary>
		private static object Operand(MethodDefinition md, Instruction i) {
			object o = i.Operand;
			if (o == null) o = Entity.GetOperand(md, i);
			
			if (! (o is Instruction)) return o;
			return null;
		}
	}
}
