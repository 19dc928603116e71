/*
 * Fills the sales tab of the shop with pooled grid entries. It first adds one entry for each
 * limited costume offer that has started, has not expired and is not already owned. It then adds
 * one entry for each purchasable, visible package in the "SalesShop" settings list, using the pack
 * prefab for OutfitPack and the package prefab for everything else. The three prefabs stay
 * inactive as templates, so each copy is switched on after it is instantiated. After filling,
 * PostInit scrolls to the entry of an expiring offer, or else to the first entry, and pack
 * purchases are forwarded to every entry so it can refresh.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Legacy;
using CYVATRA.Shop;
using CYVATRA.PowerUp;
using CYVATRA.Shop.Packages;
using CYVATRA.Social;
using CYVATRA.UI.Shop.Packages;
using SpilGames.Unity.Helpers.PlayerData;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using elbeRo.Legacy.NGUIExtensions.Extension;


namespace CYVATRA.UI.Shop
{
	[AddComponentMenu("CYVATRA/UI/Sales Grid")]
	sealed public class SalesGrid : UIGridExtended
	{
		[SerializeField, VerifyNotNull]
		private GameObject packPrefab;

		[SerializeField, VerifyNotNull]
		private GameObject limitedItemPrefab;

		[SerializeField, VerifyNotNull]
		private GameObject packagePrefab;

		[VerifyNotNull,SerializeField]
		private ShopGrid costumeShop;
		
		private List<DolphinCostume> lastPackCostumes;

		protected override void Awake()
		{
			base.Awake();
			
			// Templates are hidden so that only their activated copies show in the grid, and the
			// null checks let an unassigned prefab pass without error.
			if(packPrefab){
				NGUITools.SetActive(packPrefab, false);
			}

			if(packagePrefab)
			{
				NGUITools.SetActive(packagePrefab, false);
			}

			if(limitedItemPrefab)
			{
				NGUITools.SetActive(limitedItemPrefab, false);
			}
		}
		
		public override void FillGrid()
		{
			Grid.ClearItems<UIGridItem>(false);

			List<ShopLimitedItem> limitedItems = LimitedItemManager.Instance.LimitedOffers;

			for(int i = 0 ; i < limitedItems.Count ; i++)
			{
				if (!limitedItems[i].OwnsCostumeAlready && !limitedItems[i].IsDurationExceeded() && limitedItems[i].IsDealStarted())
				{
					GameObject go = GameObjectPool.Instantiate(limitedItemPrefab, cachedTransform, null, null, null);
					go.transform.localScale = limitedItemPrefab.transform.localScale;

					NGUITools.SetActive(go, true);
				
					UILimitedItem limitedItem = go.GetComponent<UILimitedItem>();

					limitedItem.SetCostume(limitedItems[i].Costume);
					limitedItem.UpdateLabels(limitedItems[i]);
				}
			}

			var packs = new List<BasicPackage>();
			GameSettings.TryGetList("SalesShop", out packs);
			for(int i = 0; i < packs.Count; ++i)
			{
				var pack = packs[i];
				if (pack.CanBePurchased && pack.IsVisible)
				{
					// OutfitPack gets the pack prefab and its item type, and any other
					// BasicPackage falls through to the generic package prefab.
					if (pack is OutfitPack)
					{
						AddOutfitPack(pack as OutfitPack);
					}
					else
					{
						AddBasicPackage(pack);
					}
				}
			}	
	
			Grid.Reposition();
		}

		public void BuyLimitedItem(CostumeItem costume, int giftAmount)
		{
			// The costume grid sits in the Shop menu, so that menu is activated first. The
			// callback then scrolls the costume grid to the costume, broadcasts OnBought to this
			// grid and its children, and selects the costume there.
			MenuManager.Instance.ActivateMenu(
					"Shop",
					() =>
					{
						ShopItem costumeInGrid = costumeShop.GetItem(costume.CostumeId);
						costumeShop.ScrollTo(costumeInGrid, true);
						BroadcastMessage("OnBought", costume, SendMessageOptions.DontRequireReceiver);
						costumeShop.SelectItem(costumeInGrid);
					});
		}

		//Returns a hard link to the Instance and should only be used if you really need to.
		public UILimitedItem GetLimitedItem(int id)
		{
			// Only active children are searched because no include-inactive flag is passed. The
			// first entry with a matching id wins, and null means no match.
			UILimitedItem[] items = GetComponentsInChildren<UILimitedItem>();
			for(int i = 0, count = items.Length; i < count; ++i)
			{
				UILimitedItem item = items[i];
				if(item.LimitedItem.Id == id)
				{
					return item;
				}
			}

			return null;
		}

		public void ScrollToLimitedItem(int limitedItemId)
		{
			UIGridItem itemToScrollTo = null;

			ShopLimitedItem limitedItem = LimitedItemManager.Instance.GetItemById(limitedItemId);

			if(limitedItem != null)
			{
				for(int i = 0; i < Items.Count; i++)
				{
					UILimitedItem uiLimitedItem = Items[i].GetComponent<UILimitedItem>();

					if(uiLimitedItem == null)
					{
						continue;
					}

					if(limitedItem.Costume == uiLimitedItem.Costume)
					{
						itemToScrollTo = Items[i];
						break;
					}
				}
			}

			//Fallback if no appropriate itemToScrollTo was found just set it to the first.
			if(!itemToScrollTo)
			{
				// If the id is unknown or no entry shows that costume, the first grid item is
				// used, and on an empty grid nothing scrolls.
				itemToScrollTo = Items.FirstOrDefault();
			}
			
			if(itemToScrollTo)
			{
				ScrollTo(itemToScrollTo);
			}
		}

		public void OnPackItemBought(BasicPackage package)
		{
			if(Items != null)
			{
				for(int i = 0; i < Items.Count; ++i)
				{
					UIGridItem item = Items[i];
					// Package entries receive the purchase first. Then every entry, packages
					// included, refreshes its data before the grid is laid out again.
					if (item is AbstractPackageItem)
					{
						(item as AbstractPackageItem).OnPackItemBought(package);
					}
					item.UpdateData();
				}
				Grid.Reposition();
			}
		}


		private void AddOutfitPack(OutfitPack outfitPack)
		{
			GameObject go = GameObjectPool.Instantiate(packPrefab, cachedTransform, null, null, null);
			go.transform.localScale = packPrefab.transform.localScale;

			NGUITools.SetActive(go, true);

			UIShopPackItem item = go.GetComponent<UIShopPackItem>();
			item.UpdatePackageData(outfitPack);
			
		}

		private void AddBasicPackage(BasicPackage package)
        {
            GameObject go = GameObjectPool.Instantiate(packagePrefab, cachedTransform, null, null, null);
			go.transform.localScale = packagePrefab.transform.localScale;

			NGUITools.SetActive(go, true);

			PackageItem item = go.GetComponent<PackageItem>();
			item.UpdatePackageData(package);
        }

		protected override void PostInit()
		{
			base.PostInit();
			if(useScrollTo)
			{
				UIGridItem itemToScrollTo = null;

				ShopLimitedItem limitedOffer = LimitedItemManager.Instance.TryFindExpiringOffer();

				// The loop does not stop at a match, so if several entries show the offer's
				// costume the last one is chosen. Without an expiring offer nothing is picked here
				// and the first item becomes the target.
				foreach(UIGridItem uiItem in Items)
				{
					UILimitedItem limitedItem = uiItem.GetComponent<UILimitedItem>();

					if(limitedOffer != null)
					{
						if (limitedItem == null) continue;
						
						if (limitedOffer.Costume == limitedItem.Costume)
						{
							itemToScrollTo = uiItem;
						}
					}
				}
				
				if(!itemToScrollTo)
				{
					itemToScrollTo = Items.FirstOrDefault();
				}

				if(itemToScrollTo)
				{
					ScrollTo(itemToScrollTo);
				}
			}

			// The layout is redone whether or not scrolling was enabled.
			Grid.Reposition();
		}
	}
}
