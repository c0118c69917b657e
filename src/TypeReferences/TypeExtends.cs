/*
 * Two field attributes that narrow which class types are accepted, each on top of the inherited
 * base check: one requires a subclass of a given base type, the other a given interface.
 */
using System;

namespace TypeReferences 
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute {
		public Type BaseType { get; private set; }

		public ClassExtendsAttribute() : base() { }
		public ClassExtendsAttribute(Type baseType) : base() {
			this.BaseType = baseType;
		}

		public override bool IsConstraintSatisfied(Type type) {
			// The base type itself is excluded, so only strict subclasses pass.
			return base.IsConstraintSatisfied(type) &&
				this.BaseType.IsAssignableFrom(type) && type != this.BaseType;
		}
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute {
		public Type InterfaceType { get; private set; }

		public ClassImplementsAttribute() : base() { }
		public ClassImplementsAttribute(Type interfaceType) : base() {
			this.InterfaceType = interfaceType;
		}

		public override bool IsConstraintSatisfied(Type type) {
			if(base.IsConstraintSatisfied(type)){
				// Checks every interface the type implements, including inherited ones, by exact
				// equality.
				foreach(Type t in type.GetInterfaces()){
					if(t == this.InterfaceType){
						return true;
					}
				}
			}

			return false;
		}
	}

}
