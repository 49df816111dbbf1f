// Stand-in for the outside CILUtil library, which can't be had: only the members that the scanner
// calls, written from its callers.
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace CILUtil
{
	public class CodeProperties
	{
		public static string GetClassName(TypeReference type)
		{
			return type.FullName;
		}

		/// <summary>
		/// Cecil's full name holds the return type, the declaring type and the parameter types, so
		/// each overload gets its own.
		/// </summary>
		public static string GetFullName(MethodReference method)
		{
			return method.FullName;
		}

		/// <summary>
		/// The name and the parameter types with no spaces, as in "Add(Int32,String)"; short type
		/// names when shortNames is set, full names otherwise.
		/// </summary>
		public static string GetMethodNameWithParametersTight(MethodReference method, bool shortNames)
		{
			string[] types = new string[method.Parameters.Count];
			for (int i = 0; i < types.Length; i++)
			{
				TypeReference t = method.Parameters[i].ParameterType;
				types[i] = shortNames ? t.Name : t.FullName;
			}
			return method.Name + "(" + string.Join(",", types) + ")";
		}

		public static bool IsMethodCall(Instruction i)
		{
			Code c = i.OpCode.Code;
			return c == Code.Call || c == Code.Callvirt || c == Code.Newobj;
		}

		/// <summary>
		/// Branches, switch, ret, throw, rethrow, leave and endfinally end a block.
		/// </summary>
		public static bool IsBlockEnd(Instruction i)
		{
			FlowControl f = i.OpCode.FlowControl;
			return f == FlowControl.Branch || f == FlowControl.Cond_Branch || f == FlowControl.Return || f == FlowControl.Throw;
		}
	}

	public class Entity
	{
		/// <summary>
		/// The parameter or local that an operand-less short form (ldarg.1, ldloc.0, stloc.2 ...)
		/// refers to; null for ldarg.0 of an instance method and for every other instruction.
		/// </summary>
		public static object GetOperand(MethodDefinition md, Instruction i)
		{
			string[] parts = i.OpCode.Name.Split('.');
			if (i.OpCode.OperandType != OperandType.InlineNone || parts.Length != 2 || !char.IsDigit(parts[1][0]))
				return null;
			int n = parts[1][0] - '0';
			if (parts[0] == "ldloc" || parts[0] == "stloc") return md.Body.Variables[n];
			if (parts[0] != "ldarg") return null;
			if (md.HasThis)
			{
				if (n == 0) return null;
				n--;
			}
			return md.Parameters[n];
		}

		/// <summary>
		/// Parameters, locals and member references (fields, methods, types) are of interest;
		/// constants and branch targets are not.
		/// </summary>
		public static bool IsOfInterest(object operand)
		{
			return operand is ParameterReference || operand is VariableReference || operand is MemberReference;
		}

		public static object GetLocalOperand(MethodDefinition md, Instruction i)
		{
			return (i.Operand ?? GetOperand(md, i)) as VariableReference;
		}

		public static object GetParameterOperand(MethodDefinition md, Instruction i)
		{
			return (i.Operand ?? GetOperand(md, i)) as ParameterReference;
		}
	}
}
