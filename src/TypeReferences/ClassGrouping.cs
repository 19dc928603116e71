using UnityEngine;

namespace TypeReferences {
	/// <summary>
	/// Determines how classes are grouped in the class drop-down.
	/// </summary>
	public enum ClassGrouping {
		/// <summary>
		/// No grouping (flat list).
		/// </summary>
		None,
		/// <summary>
		/// Display by namespace (single level).
		/// </summary>
		ByNamespace,
		/// <summary>
		/// Display by namespace (with sub-menu for namespace).
		/// </summary>
		ByNamespaceFlat,
		/// <summary>
		/// Display by AddComponentMenu attribute, where menu separators are treated as submenu items.
		/// </summary>
		ByAddComponentMenu
	}
}
