/*
 * Turns an IL operand into a name or declaring type. The operand can be a parameter, a local
 * variable or a member reference.
 */
namespace NosePrintsScanner {
	using CILUtil;
	using Mono.Cecil;
	using Mono.Cecil.Cil;


	internal class EntityHelper {

		/// <summary>
		/// A parameter with no owning method and a local variable both fall back to md's declaring
		/// type. Any other kind of subject yields null.
		/// </summary>
		public static TypeReference GetContainingType(object subject, MethodDefinition md) {
			if (subject is ParameterDefinition) {
				ParameterDefinition pd = (ParameterDefinition)subject;
				if (pd.Method == null)
					return md.DeclaringType;
				else
					return ((MethodReference)pd.Method).DeclaringType;
			} else if (subject is VariableDefinition) {
				return md.DeclaringType;
			} else if (subject is MemberReference) {
				MemberReference imr = (MemberReference)subject;
				return imr.DeclaringType;
			}

			return null;
		}

		public static string GetLocalEntityName(object subject) {
			if (subject is ParameterDefinition) {
				ParameterDefinition pd = (ParameterDefinition)subject;
				return pd.Name;
			} else if (subject is VariableDefinition) {
				VariableDefinition vd = (VariableDefinition)subject;
				return vd.Name;
			} else if (subject is MemberReference) {
				MemberReference imr = (MemberReference)subject;
				return imr.Name;
			}

			return null;
		}

		/// <summary>
		/// An instruction with no operand gets one from Entity.GetOperand for md. When no name can
		/// be taken from that subject, the opcode's own text is returned instead.
		/// </summary>
		public static string GetInstruction(Instruction i, MethodDefinition md) {
			object subject = i.Operand == null ? Entity.GetOperand(md, i) : i.Operand;

			string name = GetLocalEntityName(subject);

			if (name != null)
				return name;

			return i.OpCode.ToString();
		}

	}

}
