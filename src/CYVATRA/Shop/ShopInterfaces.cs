/*
 * Shop item contracts: visibility in the shop, and whether an item can be previewed and with which
 * prefab.
 */
using UnityEngine;

namespace CYVATRA.Shop
{
	public interface IPreviewItem
	{
		bool AllowPreview { get; }
		GameObject ShopPreviewPrefab { get; }
	}

	public interface IShopItem
	{
		bool IsVisible { get; }
	}
}
