using System;
using UnityEngine;

namespace elbeRo.Attributes
{
    /// <summary>
    /// Inspector-only marker: the string field holds the name of a type deriving from BaseType,
    /// picked from a list. It changes nothing at runtime.
    /// </summary>
    public sealed class TypeSelectionAttribute : PropertyAttribute
    {
        public readonly Type BaseType;

        public TypeSelectionAttribute(Type baseType)
        {
            BaseType = baseType;
        }
    }
}
