/*
 * Field attribute that accepts only types implementing InterfaceType, after the base class's
 * abstract-type check.
 */
using System;
using UnityEngine;

namespace TypeReferences
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class ClassImplementsAttribute : ClassTypeConstraintAttribute
	{
		public ClassImplementsAttribute()
		{
			// Empty
		}
		
		public ClassImplementsAttribute(Type interfaceType)
		{
			this.InterfaceType = interfaceType;
		}

		public Type InterfaceType { get; private set; }

		public override bool IsConstraintSatisfied(Type type)
		{
			if (base.IsConstraintSatisfied(type))
			{
				// GetInterfaces also lists inherited interfaces. Matching uses exact Type
				// equality, and with InterfaceType left null by the parameterless constructor
				// nothing matches.
				var interfaces = type.GetInterfaces();
				foreach (var t in interfaces)
				{
					if (t == this.InterfaceType) return true;
				}
			}

			return false;
		}
	}
}
