using elbeRo.Pooling;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.Extension
{
	/// <summary>
	/// Added Support for functionality not included in NGUI.
	/// </summary>
	public static class WidgetContainerExtension 
	{
		/// <summary>
		/// Clears the items by returning all childs of type T to the pool
		/// and removing them from the Container.
		/// </summary>
		public static void ClearItems<T>(this UIWidgetContainer container, bool includeInactive = false)
			where T : Component
		{
			// Matches the container's own object too, which would then go back to the pool as
			// well. Inactive items are skipped unless includeInactive is set.
			T[] list = container.GetComponentsInChildren<T>(includeInactive);
			
			int len = list.Length;
			for (int i = 0; i < len; i++)
			{
				GameObjectPool.ReturnToPool(list[i].gameObject);
			}
		}

		/// <summary>
		/// Can be used by a Container (UITable or UIGrid) to reposition their items on demand.
		/// </summary>
		public static void Reposition(this UIWidgetContainer container)
		{
			// Containers that are neither UITable nor UIGrid are ignored.
			if (container is UITable) ((UITable)container).Reposition();
			else if (container is UIGrid) ((UIGrid)container).Reposition();
		}
		
		/// <summary>
		/// Sets the sorting method to be used for sorting the items held by the container.
		/// </summary>
		public static void SetCustomSortMethod(this UIWidgetContainer container, System.Comparison<Transform> onCustomSort)
		{
			if (container is UITable) ((UITable)container).onCustomSort = onCustomSort;
			else if (container is UIGrid) ((UIGrid)container).onCustomSort = onCustomSort;
		}

		/// <summary>
		/// Sets the sorting method to the Container (UITable or UIGrid) by casting the Sorting method from UIGrid onto both possible instances.
		/// </summary>
		public static void SetSorting(this UIWidgetContainer container, UIGrid.Sorting sorting)
		{
			// The enum is cast by number, so UIGrid.Sorting and UITable.Sorting must keep matching
			// values.
			if (container is UITable) ((UITable)container).sorting = (UITable.Sorting) sorting;
			else if (container is UIGrid) ((UIGrid)container).sorting = sorting;
		}

		/// <summary>
		/// Returns the current sorting method used by the UIGrid or UITable.
		/// </summary>
		public static UIGrid.Sorting GetSorting(this UIWidgetContainer container)
		{
			if (container is UITable) return (UIGrid.Sorting) ((UITable)container).sorting;
			else if (container is UIGrid) return ((UIGrid)container).sorting;

			// Any other container reports None.
			return UIGrid.Sorting.None;
		}

	}
}
