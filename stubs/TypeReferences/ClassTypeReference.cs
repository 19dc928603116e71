// Stand-in for the TypeReferences library's ClassTypeReference: a serializable reference to a
// class, kept as the type's assembly-qualified name.
using System;
using UnityEngine;

namespace TypeReferences
{
    [Serializable]
    public sealed class ClassTypeReference
    {
        [SerializeField] private string _classRef;

        public ClassTypeReference() { }

        public ClassTypeReference(Type type) { Type = type; }

        /// <summary>The referenced class; null when none is set or it cannot be found.</summary>
        public Type Type
        {
            get { return string.IsNullOrEmpty(_classRef) ? null : Type.GetType(_classRef); }
            set { _classRef = value == null ? string.Empty : value.AssemblyQualifiedName; }
        }
    }
}
