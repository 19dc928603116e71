namespace CYVATRA.Shop
{
	using global::CYVATRA.UI.Shop;
	using elbeRo.General;
	using System;
	using UnityEngine;
	
	/// <summary>
	/// Contains list settings for a generic shop.
	/// </summary>
	public class ShopListSettings : CachedMonoBehaviour
	{
		/// <summary>
		/// Attribute, that determines how the shop list is filtered.
		/// </summary>
		[SerializeField]
		private FilteredList filteredList;
	}
}
