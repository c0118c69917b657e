/*
 * Lets a serialized field hold a class. The type is stored as its assembly-qualified name and
 * resolved again with Type.GetType on each read, and implicit conversions go both ways.
 */
using System;
using UnityEngine;

namespace TypeReferences
{
	/// <summary>
	/// A serializable reference to a class, kept as its assembly-qualified name.
	/// </summary>
	[Serializable]
	public sealed class ClassTypeReference
	{
		[SerializeField]
		private string _classRef;

		public ClassTypeReference() { }

		public ClassTypeReference(Type type) {
			// A null type is stored as an empty string, which the Type property reads back as
			// null.
			_classRef = type != null ? type.AssemblyQualifiedName : string.Empty;
		}

		private Type Type {
			// Type.GetType returns null when the stored name no longer resolves to a class.
			get { return string.IsNullOrEmpty(_classRef) ? null : Type.GetType(_classRef); }
		}

		public static implicit operator Type(ClassTypeReference typeReference) {
			return typeReference.Type;
		}

		public static implicit operator ClassTypeReference(Type type) {
			return new ClassTypeReference(type);
		}
	}
}
