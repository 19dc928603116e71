/*
 * Shows one costume on the shop purchase screen with its buffs, a coin or store price, and an
 * optional try-out offer. InitializeItem keeps the item when it is a CostumeItem and dresses the
 * spawner with it, after which UpdateData refreshes the try-out and price widgets. The buy button
 * goes to the store for costumes unlocked by in-app purchase. Otherwise it goes to BuyWithCoins,
 * which sends a player who can't afford the costume to a coin source, or returns to the Shop so
 * its grid performs the purchase. The try-out button plays a rewarded video behind the parental
 * gate and, on success, starts the try-out level.
 */
using System;
using System.Linq;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.Transition;
using elbeRo.UI.Window;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Dialogues;
using CYVATRA.Ads;
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.AssetVerifier.Attributes;

namespace CYVATRA.UI.Shop
{
	public class SingleCostumePreview : AbstractPreviewContainer
	{
		/// <summary>
		/// Looks up the Animator on this GameObject lazily and caches it. A destroyed Animator
		/// counts as null and is fetched again.
		/// </summary>
		protected Animator CachedAnimator
		{
			get
			{
				if(cachedAnimator == null)
				{
					cachedAnimator = GetComponent<Animator>();
				}

				return cachedAnimator;
			}
			set { cachedAnimator = value; }
		}
		private Animator cachedAnimator;

		[SerializeField][VerifyNotNull] private UILabel costsLabel;
		[SerializeField][VerifyNotNull] private DolphinSpawner costumeRoot;
		[SerializeField][VerifyNotNull] protected GameObject addCoinsButton;

		[VerifyNotNull]
		[SerializeField] protected GameObject rewardedVideoButton;

		[Header("Try Out Data")]
		[SerializeField][VerifyNotNull] private GameObject tryOutButton;
		[SerializeField][VerifyNotNull] private UILabel tryOutDiscountLabel;
		[VerifyNotNull][SerializeField] private UILabel tryOutDiscountPriceLabel;
		[SerializeField][VerifyNotNull] private GameObject tryOutDiscountStroke;
		[SerializeField][VerifyNotNull] private GameObject tryOutMessageLabel;

		private CostumeItem costume;

		/// <summary>
		/// Handlers are wired after base.Awake. Assigning onClick replaces any handler already set
		/// on those buttons.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();


			UIEventListener.Get(tryOutButton).onClick = HandleTryOutButtonClickEvent;
			UIEventListener.Get(addCoinsButton).onClick = HandleAddCoinsClickEvent;
		}

		/// <summary>
		/// Nothing is refreshed unless InitializeItem found a CostumeItem.
		/// </summary>
		public override void UpdateData(AbstractUnlockable newItem, string nextMenu)
		{
			base.UpdateData(newItem, nextMenu);

			if(costume)
			{
				UpdateTryOutData();
				UpdatePriceData();
			}
		}

		protected override void InitializeItem()
		{
			if(item is CostumeItem)
			{
				costume = item as CostumeItem;
				costumeRoot.SetCostume(costume.CostumeId);
			}
		}

		/// <summary>
		/// The store price is shown on the buy button only for IAP costumes while the store is
		/// connected. Otherwise the generic buy text is used.
		/// </summary>
		private void UpdatePriceData()
		{
			string price = string.Empty;

			if(costume.UnlockedByIAP && IAPManager.Instance.IsConnected)
			{
				IAPManager.Instance.GetPrice(costume.IapItem.Sku, out price);
				buyButtonLabel.text = price;
			}
			else
			{
				buyButtonLabel.text = string.IsNullOrEmpty(buyButtonLoca.LocaID) ? Localizer.Get("Buy") : buyButtonLoca.LocalizedString;
			}

			// The coin cost is always written but only shown for costumes bought with coins.
			costsLabel.text = costume.CoinPrice.ToString();
			NGUITools.SetActive(costsLabel.gameObject, !costume.UnlockedByIAP);

			NGUITools.SetActive(removesAdsLabel, false);
		}


		protected override void UpdateBuffDisplay()
		{
			base.UpdateBuffDisplay();

			if(costume)
			{
				// Buff values are formatted as whole percentages, so an AirTime of 1.25 shows as
				// 125%.
				airtimeLabel.text = costume.AirTime.ToString("P0");
				airtimeLabel.color = costume.GetAirtimeLabelColor;

				speedLabel.text = costume.Speed.ToString("P0");
				speedLabel.color = costume.GetSpeedLabelColor;
			}
		}


		protected override void UpdateMenuModeData()
		{
			base.UpdateMenuModeData();

			// Tempt-buy-offer mode hides the rewarded video and add-coins buttons.
			NGUITools.SetActive(rewardedVideoButton, !ShopManager.TemptBuyOfferMode);
			NGUITools.SetActive(addCoinsButton, !ShopManager.TemptBuyOfferMode);
		}


		private void UpdateTryOutData()
		{
			RegularLevelData level = level = LevelManager.GetTryOutLevel();

			// The discount visuals depend only on UseTryOutDiscount, independent of whether the
			// try-out button is shown.
			bool isInTryOutArea = costume && costume.UseTryOutDiscount;
			// The button needs an unused try-out, a costume that allows it, an available rewarded
			// video and normal shop mode.
			bool showTryOutButton = costume && !costume.UsedTryOut && costume.CanTryOut && AdsManager.HasRewardedVideo() && !ShopManager.TemptBuyOfferMode;
			showTryOutButton &= level != null;  // we don't want the button if we don't have a preview level!

			NGUITools.SetActive(tryOutButton, showTryOutButton);
			NGUITools.SetActive(tryOutDiscountLabel.gameObject, isInTryOutArea);
			NGUITools.SetActive(tryOutDiscountPriceLabel.gameObject, isInTryOutArea);
			NGUITools.SetActive(tryOutDiscountStroke, isInTryOutArea);
			NGUITools.SetActive(tryOutMessageLabel, isInTryOutArea);

			// With a discount of 0.25, this shows "-25%".
			tryOutDiscountLabel.text = string.Format("-{0:P0}", GameSettings.TryOutCostumeDiscount);
			// With a CoinPrice of 333 and a discount of 0.25, the result is 249.75, which rounds
			// to 250.
			tryOutDiscountPriceLabel.text = Mathf.RoundToInt(costume.CoinPrice * (1 - GameSettings.TryOutCostumeDiscount)).ToString();
		}


		/// <summary>
		/// A player who can't afford the costume sees the deal preview while a promotion runs,
		/// otherwise the more-coins menu. An affordable costume closes ShopBuy, opens Shop, and
		/// then lets the first ShopGrid found (inactive ones included) call Buy.
		/// </summary>
		private void BuyWithCoins()
		{
			if(costume)
			{
				if(!costume.CanAfford)
				{
					if(LocalPlayer.DealPromotionActive)
					{
						ShopManager.ShowPromotionDealPreview();
					}
					else
					{
						OpenMoreCoinsMenu();
					}
				}
				else
				{
					CameraFade.FadeIn();

					MenuManager.Instance.DeactivateMenu("ShopBuy", () =>
					{
						MenuManager.Instance.ActivateMenu("Shop", () =>
						{
							if(MenuManager.Instance.CurrentMenu)
							{
								ShopGrid grid = MenuManager.Instance.CurrentMenu.GetComponentsInChildren<ShopGrid>(true).FirstOrDefault();
								if(grid && costume)
								{
									grid.Buy(costume);
								}
							}
						}, MenuDeactivationType.Deactivate);

						// Fade-out starts as soon as the Shop activation is requested, not after
						// it completes.
						CameraFade.FadeOut();
					});
				}
			}
		}

		private void HandleTryOutButtonClickEvent(GameObject go)
		{
			// Ad availability is checked again at click time, because it may have changed since
			// the button was shown.
			if(AdsManager.HasRewardedVideo())
			{
				// The final callback passed to the parental gate shows the rewarded video.
				UIParentalGate.Instance.ShowIOS("TryOutfitVideo", false, null, null, () =>
				{
					Action<bool> resultCallback = (success) =>
					{
						if(success)
						{
							// The costume is stored in ShopManager before the level is started.
							ShopManager.CurrentTryOutCostume = costume;

							// The level is fetched again here. The button was only shown while
							// this call returned a level.
							RegularLevelData level = LevelManager.GetTryOutLevel();

							Debug.Log("Start Try Out. Costume: " + costume.CostumeName + " Level: " + level.name);
							MenuManager.Instance.DeactivateMenu("Shop", null);

							CYVATRA.World.WorldManager.CurrentWorld = level.World;

							// The level starts only from the cross-promotion callback.
							AdsManager.TryShowCrossPromotion(() =>
							{
								LevelManager.StartLevel(level);
							});
						}
					};

					// The dictionary tags the video request with its "location".
					AdsManager.ShowRewardedVideo(resultCallback, AdLocation.General, false, new System.Collections.Generic.Dictionary<string, object>() { { "location", "Try Out Costume" }, }, true);
				});
			}
		}

		/// <summary>
		/// IAP costumes go to the store, all others to the coin purchase flow.
		/// </summary>
		protected override void HandleBuyButtonClick(GameObject go)
		{
			if(costume.UnlockedByIAP)
			{
				IAPManager.Instance.PurchaseItemParentalGate(costume.IapItem.Sku);
			}
			else
			{
				BuyWithCoins();
			}
		}


		/// <summary>
		/// Both branches leave try-out mode only after the menu change has finished.
		/// </summary>
		protected override void HandleCancelButtonClick(GameObject go)
		{
			if(ShopManager.TemptBuyOfferMode)
			{
				MenuManager.Instance.ActivateMenu(nextMenu, () =>
				{
					ShopManager.ExitTryOutMode();
				}, MenuDeactivationType.Deactivate);
			}
			else
			{
				MenuManager.Instance.NavigateBack(() =>
				{
					ShopManager.ExitTryOutMode();
				});
			}
		}


		/// <summary>
		/// Looks up the shop entry by costume ID, scrolls to it and selects it. Nothing happens if
		/// there is no grid or no entry.
		/// </summary>
		protected override void ScrollToItem()
		{
			elbeRo.UI.Window.Menu menu = MenuManager.Instance.GetMenu("Shop");
			ShopGrid shopGrid = menu.GetComponentInChildren<ShopGrid>();

			if(shopGrid != null)
			{
				ShopItem targetItem = null;
				targetItem = shopGrid.GetItem(costume.CostumeId);

				if(targetItem)
				{
					shopGrid.ScrollTo(targetItem, true);
					shopGrid.SelectItem(targetItem);
				}
			}
		}
	}
}
