/*
 * Shows a costume package on the shop purchase screen. It dresses the costume spawners, fills in
 * the name and prices, and runs either the package's own countdown or the player's deal-promotion
 * countdown. UpdateData does its work only when InitializeItem has set package. It then decides
 * promotionDealMode, runs four virtual steps (spawn, package data, price, promotion) that
 * subclasses override, and subscribes HandleTimerUpdate to one timer. When that timer runs out,
 * the handler unsubscribes and triggers the cancel button. A matching purchase returns to the Shop
 * menu, and OnReturnedToPool drops the timer subscriptions.
 */
using System;
using System.Collections.Generic;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using elbeRo.UI.Transition;
using CYVATRA.GameLogic;
using CYVATRA.Game.Dolphin;
using CYVATRA.Game.Costumes;
using CYVATRA.Platform.IAP;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;
using elbeRo.Extensions;
using CYVATRA.Level;
using elbeRo.Pooling;
using elbeRo.UI;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.General;

namespace CYVATRA.UI.Shop
{
	public class CostumePackPreview : AbstractPreviewContainer
	{
		/// <summary>
		/// Looks up the Animator on this GameObject on the first read and caches it. Unity's null
		/// comparison also treats a destroyed Animator as missing, so it is fetched again. The
		/// setter overwrites the cache.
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

		/// <summary>
		/// One spawner per costume slot, filled by index in SpawnPackageItems.
		/// </summary>
		[VerifyNotNull]
		[SerializeField] protected DolphinSpawner[] costumeRoots;


		[Header("Timer Data")]
		[SerializeField][VerifyNotNull] protected GameObject durationContainer;
		[SerializeField][VerifyNotNull] protected UILabel durationLabel;

		[Header("Price Data")]
		[SerializeField][VerifyNotNull] protected GameObject priceContainer;
		[VerifyNotNull][SerializeField] protected UILabel originalPriceLabel;
		[VerifyNotNull][SerializeField] protected UILabel discountedPriceLabel;
		[SerializeField][VerifyNotNull] protected UILabel packageNameLabel;

		[VerifyNotNull]
		[Header("Promotion Deal Data")]
		[SerializeField] protected GameObject promotionDataContainer;
		[SerializeField][VerifyNotNull] protected GameObject promotionTimerContainer;
		[SerializeField][VerifyNotNull] protected UILabel promotionTimerLabel;
		[SerializeField][VerifyNotNull] protected UILabel promotionOriginalPriceLabel;
		[SerializeField][VerifyNotNull] protected UILabel promotionDealPriceLabel;

		/// <summary>
		/// Stays null when the previewed item is not a BasicPackage, and every update step is then
		/// skipped.
		/// </summary>
		protected BasicPackage package;
		/// <summary>
		/// Set when the active deal promotion targets this package's SKU. It switches the price
		/// block, the timer source and the SKU that is bought.
		/// </summary>
		protected bool promotionDealMode;

		public sealed override void UpdateData(AbstractUnlockable newItem, string nextMenu)
		{
			base.UpdateData(newItem, nextMenu);

			if(package)
			{
				// Compares SKUs only, so a package with no IapItem never enters deal mode.
				promotionDealMode = package.IapItem && LocalPlayer.DealPromotionActive && LocalPlayer.CurrentDealPromotionTarget.Sku == package.IapItem.Sku;

				SpawnPackageItems();
				UpdatePackageData();
				// Price data is filled before promotion data because UpdatePromotionData hides the
				// price container and buy label in deal mode.
				UpdatePriceData();
				UpdatePromotionData();

				if(promotionDealMode)
				{
					LocalPlayer.DealPromotionTimer.OnTimerInterval += HandleTimerUpdate;
					// Calling the handler once right after subscribing fills the label at once
					// instead of waiting for the first timer interval.
					HandleTimerUpdate();
				}
				else
				{
					if(package.HasDuration)
					{
						// If package.Timer is null, the label shows this single value and is never
						// refreshed.
						HandleTimerUpdate();

						if(package.Timer != null)
						{
							package.Timer.OnTimerInterval += HandleTimerUpdate;
						}
					}
				}
			}
		}

		protected override void InitializeItem()
		{
			if(item is BasicPackage)
			{
				package = item as BasicPackage;
			}
		}

		/// <summary>
		/// A single handler serves both timers and routes on promotionDealMode. In package mode it
		/// stops updating once no duration is left.
		/// </summary>
		private void HandleTimerUpdate()
		{
			if(promotionDealMode)
			{
				UpdatePromotionTimer();
			}
			else
			{
				if(package.HasDurationLeft)
				{
					UpdatePackageTimer();
				}
			}
		}

		/// <summary>
		/// Shows the deal's remaining time. At zero or below it unsubscribes and sends "OnClick" to
		/// the cancel button, which closes the view the same way a press would.
		/// </summary>
		protected virtual void UpdatePromotionTimer()
		{
			promotionTimerContainer.SetActive(LocalPlayer.DealPromotionActive);
			promotionTimerLabel.text = LocalPlayer.DealRemainingTime.ToDayTimeString();

			if(LocalPlayer.DealRemainingTime.TotalSeconds <= 0)
			{
				LocalPlayer.DealPromotionTimer.OnTimerInterval -= HandleTimerUpdate;
				cancelButton.SendMessage("OnClick");
			}
		}

		protected virtual void UpdatePackageTimer()
		{
			durationContainer.SetActive(package.HasDurationLeft);

			TimeSpan newTime;

			// The label is only rewritten when a remaining duration is returned. If that duration
			// has just run out, the handler detaches and closes the view.
			if(package.TryGetDurationLeftOrStartTimer(out newTime))
			{
				durationLabel.text = newTime.ToDayTimeString();

				if(!package.HasDurationLeft)
				{
					package.Timer.OnTimerInterval -= HandleTimerUpdate;
					cancelButton.SendMessage("OnClick");
				}
			}
		}

		/// <summary>
		/// Matches costume unlockables to spawners by position in package order. Null spawners are
		/// skipped. For example, with 2 costumes and 3 roots, roots 0 and 1 are dressed and root 2
		/// keeps whatever it showed before, while costumes beyond the root count are ignored.
		/// </summary>
		protected virtual void SpawnPackageItems()
		{
			List<AbstractUnlockable> costumes = package.Unlockables.FindAll(u => u is CostumeItem);
			for (int i = 0; i < costumeRoots.Length; i++)
			{
				if(costumeRoots[i] && costumes.Count > i)
				{
					costumeRoots[i].SetCostume((costumes[i] as CostumeItem).CostumeId);
				}
			}
		}

		protected virtual void UpdatePackageData()
		{
			// PackageName is used as a localization key.
			packageNameLabel.text = Localizer.Get(package.PackageName);
			durationContainer.SetActive(package.HasDuration);
		}

		/// <summary>
		/// The price for OriginalPriceSku goes into the original-price label and the real SKU's
		/// price into the discounted one. The same out variable is reused for both lookups.
		/// </summary>
		protected virtual void UpdatePriceData()
		{
			string price = string.Empty;
			IAPManager.Instance.GetPrice(package.IapItem.OriginalPriceSku, out price);
			originalPriceLabel.text = price;

			IAPManager.Instance.GetPrice(package.IapItem.Sku, out price);
			discountedPriceLabel.text = price;

			// Falls back to the localized "Buy" text when no localization ID is configured.
			buyButtonLabel.text = string.IsNullOrEmpty(buyButtonLoca.LocaID) ? Localizer.Get("Buy") : buyButtonLoca.LocalizedString;

			NGUITools.SetActive(removesAdsLabel, false);
		}

		protected virtual void UpdatePromotionData()
		{
			// Deal mode swaps the normal price block and buy label for the promotion block, and
			// deal prices come from CurrentDealPromotion rather than the package.
			promotionDataContainer.SetActive(promotionDealMode);
			priceContainer.SetActive(!promotionDealMode);
			buyButtonLabel.cachedGameObject.SetActive(!promotionDealMode);

			promotionOriginalPriceLabel.cachedGameObject.SetActive(promotionDealMode);
			promotionDealPriceLabel.cachedGameObject.SetActive(promotionDealMode);

			if(promotionDealMode)
			{
				string price = string.Empty;
				IAPManager.Instance.GetPrice(LocalPlayer.CurrentDealPromotion.OriginalPriceSku, out price);
				promotionOriginalPriceLabel.text = price;

				IAPManager.Instance.GetPrice(LocalPlayer.CurrentDealPromotion.Sku, out price);
				promotionDealPriceLabel.text = price;
			}
		}

		protected override void UpdateBuffDisplay()
		{
			base.UpdateBuffDisplay();

			if(buffsDisplay)
			{
				// Packs show a fixed 1.1 for both buffs, which "P0" formats as 110% (the exact
				// form depends on culture).
				airtimeLabel.text = string.Format("{0:P0}", 1.1f);
				airtimeLabel.color = Color.yellow;

				speedLabel.text = string.Format("{0:P0}", 1.1f);
				speedLabel.color = Color.yellow;
			}
		}

		protected override void HandleCancelButtonClick(GameObject go)
		{
			// In tempt-buy-offer mode this jumps to nextMenu instead of navigating back.
			this.TweenOut(null);

			if(ShopManager.TemptBuyOfferMode)
			{
				MenuManager.Instance.ActivateMenu(nextMenu);
			}
			else
			{
				MenuManager.Instance.NavigateBack();
			}
		}

		protected override void HandleBuyButtonClick(GameObject go)
		{
			// Buys the deal SKU in deal mode, otherwise the package SKU, both through the parental
			// gate.
			if(promotionDealMode)
			{
				IAPManager.Instance.PurchaseItemParentalGate(LocalPlayer.CurrentDealPromotion.Sku);
			}
			else
			{
				IAPManager.Instance.PurchaseItemParentalGate(package.IapItem.Sku);
			}
		}

		protected override void HandlePurchaseFinishedEvent(bool success, string sku, bool restored)
		{
			if(item && item.IapItem)
			{
				// && binds tighter than ||, so this accepts either the package SKU outside deal
				// mode or the deal SKU in deal mode.
				if(!promotionDealMode && sku == item.IapItem.Sku || promotionDealMode && sku == LocalPlayer.CurrentDealPromotion.Sku)
				{
					// The fade covers the menu switch, and both branches fade out only after
					// ScrollToItem.
					CameraFade.FadeIn();

					elbeRo.UI.Window.Menu shopMenu = MenuManager.Instance.GetMenu("Shop");
					// If the Shop menu is already active, only ShopBuy is closed before the shop
					// is reactivated. Otherwise the Shop is activated with deactivation of the
					// current menu.
					if(shopMenu && shopMenu.IsActive)
					{
						MenuManager.Instance.DeactivateMenu("ShopBuy", () =>
						{
							MenuManager.Instance.ActivateMenu(shopMenu, null, MenuDeactivationType.None);
							ScrollToItem();
							CameraFade.FadeOut();
						});
					}
					else
					{
						MenuManager.Instance.ActivateMenu(shopMenu, () =>
						{
							ScrollToItem();
							CameraFade.FadeOut();
						}, MenuDeactivationType.Deactivate);
					}
				}
			}
		}

		/// <summary>
		/// Hands the bought package to the ShopGrid under the Shop menu, and does nothing if no
		/// grid is found.
		/// </summary>
		protected override void ScrollToItem()
		{
			elbeRo.UI.Window.Menu menu = MenuManager.Instance.GetMenu("Shop");
			ShopGrid shopGrid = menu.GetComponentInChildren<ShopGrid>();

			if(shopGrid != null)
			{
				shopGrid.OnPackItemBought(package);
			}
		}

		/// <summary>
		/// Unsubscribes from both possible timers so a pooled instance no longer receives ticks or
		/// closes a view it no longer shows.
		/// </summary>
		protected override void OnReturnedToPool()
		{
			base.OnReturnedToPool();

			if(package && package.Timer != null)
			{
				package.Timer.OnTimerInterval -= HandleTimerUpdate;
			}

			if(promotionDealMode)
			{
				LocalPlayer.DealPromotionTimer.OnTimerInterval -= HandleTimerUpdate;
			}
		}
	}
}
