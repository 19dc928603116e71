/*
 * Base for type-picker attributes: holds the grouping choice and whether abstract types are
 * allowed, and supplies the default acceptance test that subclasses extend.
 */
using System;
using UnityEngine;

namespace TypeReferences
{
	public abstract class ClassTypeConstraintAttribute : PropertyAttribute
	{
		private bool _allowAbstract = false;
		public ClassGrouping Grouping { get { return this._grouping; } set { this._grouping = value; } }
		public bool AllowAbstract { get { return this._allowAbstract; } set { this._allowAbstract = value; } }
		private ClassGrouping _grouping = ClassGrouping.ByNamespaceFlat;

		protected ClassTypeConstraintAttribute()
		{
			// Empty
		}

		public virtual bool IsConstraintSatisfied(Type type)
		{
			// With AllowAbstract at its default of false, abstract classes and interfaces are
			// rejected, since both report IsAbstract.
			return this.AllowAbstract || type.IsAbstract == false;
		}
	}
}
