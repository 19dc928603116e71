/*
 * Field attribute that limits a type picker to strict subtypes of BaseType, on top of the
 * abstract-type rule from its base class.
 */
using UnityEngine;
using System;

namespace TypeReferences
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassExtendsAttribute : ClassTypeConstraintAttribute
	{
		public ClassExtendsAttribute()
		{
			// Empty
		}
		
		public ClassExtendsAttribute(Type baseType)
		{
			this.BaseType = baseType;
		}

		public Type BaseType { get; private set; }
		
		public override bool IsConstraintSatisfied(Type type)
		{
			// Strict subtype check: with BaseType = MonoBehaviour, MonoBehaviour itself fails.
			// BaseType must be set through the Type constructor.
			return base.IsConstraintSatisfied(type) && this.BaseType.IsAssignableFrom(type) && type != this.BaseType;
		}
	}
}
