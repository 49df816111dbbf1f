// Stand-in for the outside FieldStat library, which can't be had: only the members that the
// scanner calls, written from its callers.
using System.Collections;
using Mono.Cecil;
using Mono.Cecil.Cil;

namespace FieldStat.DataCollection
{
	/// <summary>
	/// Receives the types, method bodies and calls that Visit walks.
	/// </summary>
	public abstract class AbstractCollector
	{
		public virtual ICollection Values { get { return null; } }

		public virtual object Value { get { return null; } }

		public virtual void OnType(TypeDefinition type) { }

		public virtual void OnMethodBody(MethodBody body) { }

		public virtual void OnMethodCall(MethodDefinition callingContext, MethodReference methodCall, string callTypeName,
			string callMethodName, bool isSystem, bool isExternal, Instruction callInstruction) { }

		/// <summary>
		/// The int under key goes up by one, starting from 1.
		/// </summary>
		protected void IncrementByOne(Hashtable table, object key)
		{
			table[key] = table.Contains(key) ? (int)table[key] + 1 : 1;
		}
	}

	public class CollectorTable
	{
		internal Hashtable m_collectors = new Hashtable();

		public void Register(string name, AbstractCollector collector)
		{
			m_collectors[name] = collector;
		}

		public ICollection Keys()
		{
			return m_collectors.Keys;
		}

		public AbstractCollector this[string name]
		{
			get { return (AbstractCollector)m_collectors[name]; }
		}
	}

	/// <summary>
	/// Reads assemblies with Mono.Cecil and hands every defined type, method body and call to the
	/// registered collectors.
	/// </summary>
	public class Visit
	{
		public CollectorTable Collectors = new CollectorTable();

		/// <summary>
		/// The last two arguments are taken as the callers pass them and are not read.
		/// </summary>
		public void DoScan(string[] fileNames, object options, ArrayList results)
		{
			ArrayList types = new ArrayList();
			Hashtable defined = new Hashtable();
			foreach (string file in fileNames)
			{
				foreach (ModuleDefinition module in AssemblyDefinition.ReadAssembly(file).Modules)
				{
					foreach (TypeDefinition type in module.GetTypes())
					{
						if (type.Name == "<Module>") continue;
						types.Add(type);
						defined[type.FullName] = type;
					}
				}
			}

			ICollection collectors = Collectors.m_collectors.Values;
			foreach (TypeDefinition type in types)
			{
				foreach (AbstractCollector c in collectors) c.OnType(type);
				foreach (MethodDefinition md in type.Methods)
				{
					if (!md.HasBody) continue;
					foreach (AbstractCollector c in collectors) c.OnMethodBody(md.Body);
					foreach (Instruction i in md.Body.Instructions)
					{
						if (!CILUtil.CodeProperties.IsMethodCall(i)) continue;
						MethodReference mr = (MethodReference)i.Operand;
						TypeReference callType = mr.DeclaringType;
						bool isSystem = callType.Namespace.StartsWith("System");
						bool isExternal = !defined.Contains(callType.FullName);
						foreach (AbstractCollector c in collectors)
							c.OnMethodCall(md, mr, callType.FullName, mr.Name, isSystem, isExternal, i);
					}
				}
			}
		}
	}
}

namespace FieldStat.CodeModel
{
	/// <summary>
	/// The same helpers under FieldStat's namespace.
	/// </summary>
	public class CodeProperties : CILUtil.CodeProperties
	{
	}
}
