using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary>
	/// Base of the attributes that limit which classes a ClassTypeReference field may hold.
	/// </summary>
	public abstract class ClassTypeConstraintAttribute : PropertyAttribute {
		public virtual bool IsConstraintSatisfied(Type type) {
			return !type.IsAbstract;
		}
	}
}
