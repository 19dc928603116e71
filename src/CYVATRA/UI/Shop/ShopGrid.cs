using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Legacy;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.Social;
using CYVATRA.UI.Shop.Packages;
using SpilGames.Unity.Helpers.PlayerData;
using elbeRo.Platform;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using elbeRo.Legacy.NGUIExtensions.Extension;


namespace CYVATRA.UI.Shop
{
	[AddComponentMenu("CYVATRA/UI/Shop Grid")]
	sealed public class ShopGrid : UIGridExtended
	{
		[SerializeField, VerifyNotNull]
		private GameObject costumePrefab;

		[SerializeField, VerifyNotNull]
		private GameObject outfitPackagePrefab;
		
		[SerializeField, VerifyNotNull]
		private GameObject basicPackagePrefab;

		private List<CostumeItem> lastPackCostumes;

		/// <summary>
		/// Holds a reference to the current selected costume item.
		/// </summary>
		[HideInInspector]
		public ShopItem selected { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			NGUITools.SetActive(costumePrefab, false);
			NGUITools.SetActive(outfitPackagePrefab, false);
			NGUITools.SetActive(basicPackagePrefab, false);
		}

		protected override void OnDisable()
		{
			// Set before base.OnDisable so the grid scrolls again the next time it is shown.
			useScrollTo = true;
			
			base.OnDisable();
		}

		public override void FillGrid()
		{
			Grid.ClearItems<UIGridItem>(false);

			int selectedCostumeId = CostumeManager.SelectedCostumeID;

			Grid.ClearItems<ShopItem>(false);
			Grid.ClearItems<UIShopPackItem>(false);

			var packs = new List<AbstractUnlockable>();

			GameSettings.TryGetList("CostumeShop", out packs);

			for(int i = 0; i < packs.Count; ++i)
			{
				var item = packs[i];
				// Null and hidden entries are skipped.
				if (item == null || !item.IsVisible)
				{
					continue;
				}

				if (item is CostumeItem)
				{
					ShopItem costumeItem = CreateCostumeItem(item as CostumeItem);

					// selected is assigned only when the selected costume appears in the list;
					// otherwise it keeps its earlier value.
					if (selectedCostumeId == costumeItem.Costume.CostumeId)
					{
						selected = costumeItem;
					}
				}
				else if ((item as BasicPackage) != null)
				{
					CreatePackageItem(item as BasicPackage);
				}
			}

			Grid.Reposition();
		}

		private void CreatePackageItem(BasicPackage packageItem)
		{
			var prefab = basicPackagePrefab;
			if (packageItem is OutfitPack)
			{
				prefab = outfitPackagePrefab;
			}
			if (prefab && packageItem.IsVisible)
			{
				GameObject go = GameObjectPool.Instantiate(prefab, cachedTransform, null, null, null);
				go.transform.localScale = prefab.transform.localScale;

				NGUITools.SetActive(go, true);

				AbstractPackageItem packageGridItem = go.GetComponent<AbstractPackageItem>();
				packageGridItem.UpdatePackageData(packageItem);
			}
		}

		private ShopItem CreateCostumeItem(CostumeItem costume)
		{
			CostumeItem newCostume = CostumeManager.GetNewCostume();

			GameObject go = GameObjectPool.Instantiate(costumePrefab, cachedTransform, null, null, null);
			go.transform.localScale = costumePrefab.transform.localScale;

			NGUITools.SetActive(go, true);

			ShopItem item = go.GetComponent<ShopItem>();
			// Only the costume equal to GetNewCostume gets the new marker.
			item.SetCostume(costume, costume == newCostume);
			return item;
		}

		protected override void PostInit()
		{
			base.PostInit();

			if(useScrollTo)
			{
				if(Items == null)
					return;
				
				int selectedCostumeId		= CostumeManager.SelectedCostumeID;
				CostumeItem newCostume		= CostumeManager.GetNewCostume();
				bool showNewCostume			= false;
	
				if(newCostume != null)
				{
					// Defaults to true and is cleared right away. A new costume therefore pulls
					// the scroll only on the first shop opening after it appears. It overrides the
					// selected id for scrolling only.
					showNewCostume = PlayerPrefsManager.GetBool("ShouldShowNewCostume" + newCostume.CostumeId, true);
					if(showNewCostume)
					{
						PlayerPrefsManager.SetBool("ShouldShowNewCostume" + newCostume.CostumeId, false);
						selectedCostumeId = newCostume.CostumeId;
					}
				}

				UIGridItem itemToScrollTo = null;

				// An expiring limited offer takes precedence. In that case only limited items are
				// candidates and the last match wins.
				ShopLimitedItem limitedOffer = LimitedItemManager.Instance.TryFindExpiringOffer();

				foreach(UIGridItem uiItem in Items)
				{
					ShopItem shopItem = uiItem.GetComponent<ShopItem>();
					UILimitedItem limitedItem = uiItem.GetComponent<UILimitedItem>();

					if(limitedOffer != null)
					{
						if (limitedItem == null) continue;
						
						if (limitedOffer.Costume == limitedItem.Costume)
						{
							itemToScrollTo = uiItem;
						}
					}
					else
					{
						// Otherwise, the first item showing the selected or new costume wins.
						if(shopItem && shopItem.Costume.CostumeId == selectedCostumeId)
						{

#region Crazy CostumeManager fix
							
							// Due to a bugged CostumeManager, this workaround is necessary.
							// Background : At the end of level 5, the cannon-costume is getting unlocked. In this level (beginning again), CostumeManager points to the cannon-costume
							// (CostumeManager.CostumeIndex == 5; CostumeManager.ItemList[5] == 5)
							// The shop is loaded after the costumeIndex is set to 5, but ItemList[5] is still pointing to Id: 39 (which is the penguin).
							// This leads to the penguin appearing selected and the canon coming up in the "whats new"-bubble.
							CostumeItem cannonCostume = CostumeDatabase.GetCostumeItem(5);
							// Disable scrolling to penguin if the selected costume is penguin while cannon is still locked
							if (cannonCostume != null && !cannonCostume.IsUnlocked && selectedCostumeId == 39)
							{
								continue;
							}
#endregion
							
							itemToScrollTo = uiItem;
							break;
						}
					}
				}
                
				if(!itemToScrollTo)
				{
					itemToScrollTo = Items.FirstOrDefault();
				}

				if(itemToScrollTo)
				{
					ScrollTo(itemToScrollTo, true);
				}
			}
		}

		/// <summary>
		/// Used to prepare a post select operation. This is called when we select a costume but don't want to do anythin yet.
		/// </summary>
		/// <param name="item"></param>
		public void OnPostSelectItem(ShopItem item)
		{
			// The old selection is cleared before the new one is marked. Every ShopItem then
			// recomputes its buffs against the new costume.
			if (selected != null)
			{
				selected.SetSelected(false);
			}

			selected = item;

			if (selected != null)
			{
				selected.SetSelected(true);
			}

			//Update each costume shop items buffs because the 
			//selected costume has changed.
			foreach(UIGridItem uiItem in Items)
			{
				ShopItem shopItem = uiItem.GetComponent<ShopItem>();
				if(shopItem && selected != null)
				{
					shopItem.UpdateBuffsDisplay(selected.Costume);
				}
			}

		}
 
		/// <summary>
		/// This assumes that the costume is already bought or unlocked. But doesn't do any checks since this is used in cases where 
		/// we only want to preview a costume (or outfit) and don't necessarily want to spend coins or check what's bought already.
		/// E.g. The lapin bow rack in the shop. There is a button there that allows the player to select the bow without buying or anything.
		/// </summary>
		/// <param name="item">ShopItem for which to select the corresponding costume in the outfit</param>
		public void SelectItem(ShopItem item)
		{

			ShopPreview preview = (ShopPreview)FindObjectOfType(typeof(ShopPreview));
			if (preview)
			{
				// The costume is applied only in the preview's completion callback. Without a
				// ShopPreview in the scene, the selection is shown but CostumeManager.SetCostume
				// is never called.
				preview.OnSelectItem(item, OnCompleteSelectCostume, item);
			}

            OnPostSelectItem(item);
		}

		private void OnCompleteSelectCostume(object param)
		{
			ShopItem item = param as ShopItem;

			if (item)
			{
				CostumeManager.SetCostume(item.Costume);

				foreach(UIGridItem uiItem in Items)
				{
					ShopItem shopItem = uiItem.GetComponent<ShopItem>();
					if(shopItem)
					{
						shopItem.UpdateData();
					}
				}
			}
		}

		/// <summary>
		/// Use this method when actually buying costumes.
		/// </summary>
		/// <param name="costume"></param>
		internal void Buy(CostumeItem costume)
		{
			// Allowed if affordable or unlocked by video or IAP, but coins are deducted only for
			// coin unlocks. The try-out price replaces the coin price, and try-out mode ends
			// first.
			if (costume.CanAfford || costume.UnlockedByVideo || costume.UnlockedByIAP)
			{
				if (costume.UnlockedByCoins)
				{
					int price = costume.CoinPrice;
					if (costume.UseTryOutDiscount)
					{
						price = costume.TryOutPrice;
						ShopManager.ExitTryOutMode();
					}
					LocalPlayer.RemoveCredits(price, MoneyType.Coin, PlayerDataUpdateReasons.ItemBought, "BuyCostume", costume.name);
				}

				// Unlocked after payment and before the achievement checks, which then see the new
				// costume.
				costume.IsUnlocked = true;

				ShopItem item = GetItem(costume.CostumeId);

				// Order matters: scroll, broadcast OnBought, then select, which starts the preview
				// and the costume change.
				ScrollTo(item, true);
				BroadcastMessage("OnBought", costume, SendMessageOptions.DontRequireReceiver);
				
				SelectItem(item);

				AchievementChecker.CheckAndReportAmazingAchievement();
				AchievementChecker.CheckAndReportShoppingAchievements();
			}
		}

		public void OnPackItemBought(BasicPackage package)
		{
			// A null package changes nothing.
			if(package)
			{
				for(int i = 0; i < Items.Count; ++i)
				{
					UIGridItem item = Items[i];
					if (item is AbstractPackageItem)
					{
						(item as AbstractPackageItem).OnPackItemBought(package);
					}
					else
					{
						item.UpdateData();
					}
				}
				Grid.Reposition();

				// Kept for UnlockPackEffect, which runs as the scroll callback below once the
				// scroll is done.
				lastPackCostumes = package.GetCostumesFromUnlockables();
				
				if(package.ScrollTarget)
				{
					ShopItem item = GetItem(package.ScrollTarget.CostumeId);

					ScrollTo(item, true, UnlockPackEffect);
					SelectItem(item);
				}
			}
		}

		private void UnlockPackEffect(UIGridItem grid)
		{
			if(lastPackCostumes != null)
			{
				for(int i = 0; i < lastPackCostumes.Count; ++i)
				{
					ShopItem item = GetItem(lastPackCostumes[i].CostumeId);
					if(item)
					{
						item.OnBought(lastPackCostumes[i]);
	                    item.ShowConfetti();
					}
				}

				// Needs at least two costumes in the pack, because the sound comes from the
				// second-to-last one, e.g. index 1 of three.
				ShopItem cannonItem = lastPackCostumes.Count >= 2 ? GetItem(lastPackCostumes[lastPackCostumes.Count - 2].CostumeId) : null;

				if (cannonItem) cannonItem.Costume.CostumePrefab.PlayAudio(DolphinAudio.Choose);
			
			}
		}

		public ShopItem GetItem(int id)
		{
			// Inactive children are searched too (the grid is inactive while another category
			// shows, e.g. a limited deal bought in the Sales); the first match wins; the result is
			// null when absent.
			ShopItem[] items = GetComponentsInChildren<ShopItem>(true);
			for(int i = 0, count = items.Length; i < count; ++i)
			{
				ShopItem item = items[i];
				if(item.Costume && item.Costume.CostumeId == id)
				{
					return item;
				}
			}

			return null;
		}

		public ShopItem GetItem(CostumeItem costume)
		{
			ShopItem[] items = GetComponentsInChildren<ShopItem>();
			for (int i = 0, count = items.Length; i < count; ++i)
			{
				ShopItem item = items[i];
				if (item.Costume == costume)
				{
					return item;
				}
			}
			return null;
        }

        public UIGridItem GetPackageItem(BasicPackage package)
        {
            AbstractPackageItem[] items = GetComponentsInChildren<AbstractPackageItem>();
            for (int i = 0, count = items.Length; i < count; ++i)
            {
            	AbstractPackageItem item = items[i];
            	if (item.Package && item.Package == package)
            	{
            		return item;
            	}
            }
            return null;
        }
	}
}
