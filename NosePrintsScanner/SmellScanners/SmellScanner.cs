using System;
using System.Collections;
using FieldStat.CodeModel;
using FieldStat.DataCollection;
using Mono.Cecil;
using Mono.Cecil.Cil;
using CILFlow;

namespace NosePrintsScanner.SmellScanners
{
	/// <summary>
	/// Base for the smell scanners. It classifies the entities a method touches as local, family or
	/// foreign relative to the method's declaring type.
	/// </summary>
	public class SmellScanner : AbstractCollector
	{
		protected object GetEntity(MethodDefinition md, Instruction i)
		{
			// When the instruction carries no operand directly, the operand is resolved through
			// the method, which covers short-form local and argument opcodes.
			object operand = i.Operand == null ? CILUtil.Entity.GetOperand(md, i) : i.Operand;
 			// Returns null for operands that are not of interest, and callers treat a null
 			// containing type as "skip this instruction".
 			if (CILUtil.Entity.IsOfInterest(operand)) return operand;
 			else return null;
		} 

		protected object[] GetEntities(MethodDefinition md)
		{
			return GetEntities(md, true);
		}
		
		/// <summary>
		/// Returns a pair: index 0 holds the names of own or inherited members used, index 1 maps
		/// each foreign type's full name to the member names used from it, duplicates included.
		/// </summary>
		protected object[] GetFeaturesExternalTypes(MethodDefinition md, bool includeSystem)
		{
			ArrayList local_vars = new ArrayList();
			Hashtable foreign_ents = new Hashtable();
			foreach (Instruction inst in md.Body.Instructions)
			{
				object entity = GetEntity(md, inst);
				TypeReference containingType = EntityHelper.GetContainingType(entity, md);
                        // Instructions with no resolvable containing type are deliberately
                        // ignored.
                        if (containingType == null)
                        {
                            
                        }
				else if (IsFamily(md, containingType, entity))
				{
					// This conditional check is to remove 
					// BinaryTreeNode ((object)pre[--preind]).node;
					string local_var_name = EntityHelper.GetLocalEntityName(entity);
					// The implicit receiver is not counted as a use of a local member.
					if (local_var_name != "this") local_vars.Add(local_var_name);

				}
				else if (IsForeign(md, containingType, includeSystem))
				{ 
					// Creates the list on the first use of a type so the later cast never sees
					// null.
					if (!foreign_ents.Contains(containingType.FullName)) foreign_ents[containingType.FullName] = new ArrayList();
					ArrayList curFields = (ArrayList)foreign_ents[containingType.FullName];
					curFields.Add(EntityHelper.GetLocalEntityName(entity));
				}
			}
                  
                  object[] ret = new object[2];
                  ret[0] = local_vars;
                  ret[1] = foreign_ents;
                  return ret;
		}

		/// <summary>
		/// Returns a pair: index 0 holds uses of the declaring type, index 1 holds foreign types,
		/// with one entry per instruction, so repeats are kept.
		/// </summary>
		protected object[] GetEntities(MethodDefinition md, bool includeSystem)
		{
			ArrayList local_classes = new ArrayList();
			ArrayList foreign_classes = new ArrayList();

			foreach (Instruction i in md.Body.Instructions)
			{
				TypeReference containingType = EntityHelper.GetContainingType(GetEntity(md, i), md);

                        if (containingType == null)
                        {
                            
                        }
				else if (IsLocalOrFamily(md, containingType)) local_classes.Add(containingType);
				else if (IsForeign(md, containingType, includeSystem))
				{ 
					foreign_classes.Add(containingType);
				}
			}
			object[] ret = new object[2];
			ret[0] = local_classes;
			ret[1] = foreign_classes;
			return ret;
		}

		/// <summary>
		/// True only for member references that are not locals or parameters and that belong to the
		/// declaring type or one of its ancestors.
		/// </summary>
		protected bool IsFamily(MethodDefinition md, TypeReference type, object entity) 
		{
			// If we are a subclass of the type we are member of 
			// or if we are member of type then the member access is valid. 
			if (md.DeclaringType == type ||IsDescendant(type, md.DeclaringType as TypeDefinition))
			{ 
				MemberReference mr = entity as MemberReference;
				if (mr != null)
				{
					// We have a member reference to someone
					// Don't count local variables
					if (mr is VariableReference || mr is ParameterReference) return false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Only an exact match with the declaring type counts here; ancestors fall through to the
		/// foreign check.
		/// </summary>
		protected bool IsLocalOrFamily(MethodDefinition md, TypeReference type) 
		{
			// If we are a subclass of the type we are member of 
			// or if we are member of type then the member access is valid. 
			// Could be too hard to tell between family and sibling though
			return md.DeclaringType == type;
		}

		protected bool IsForeign(MethodDefinition md, TypeReference type, bool includeSystem)
		{
			// Any name starting with "System" takes this branch, including names that merely share
			// the prefix, and is judged only by includeSystem.
			if (type.FullName.StartsWith("System"))
			{
				// Note that system base classes can drastically change your metrics
				// as you end up with a ton of strongly coupled methods
				// Thus when collecting coupling metrics you should exclude system classes
				return includeSystem;
			};
			return  (type != md.DeclaringType && !IsDescendant(type, md.DeclaringType as TypeDefinition));
		}
		
		/// <summary>
		/// Walks only base types that resolve to definitions; the walk stops at the first base from
		/// another module, so ancestors beyond it are never found. Throws if the child is not a
		/// TypeDefinition.
		/// </summary>
		protected bool IsDescendant(TypeReference ancestor, TypeDefinition child)
		{
			TypeDefinition parent = child.BaseType as TypeDefinition;
			while (parent != null)
			{
				if (parent == ancestor) return true;
				parent = parent.BaseType as TypeDefinition;
			}

			return false;
		}
		
	}
}
