namespace CYVATRA.UI.Shop
{
	using elbeRo.AssetVerifier.Attributes;

	using elbeRo.Localization;
	using elbeRo.Platform;
	using elbeRo.Singleton;
	using elbeRo.UI.Window;

	using CYVATRA.Game.Costumes;
	using CYVATRA.Shop.Packages;
	using CYVATRA.UI.Dialogues;
	using CYVATRA.UI.Menu;
	using CYVATRA.Level;
	using CYVATRA.Game;
	using CYVATRA.Platform.IAP;
	using CYVATRA.Shop;
	using CYVATRA.Shop.Packages.Unlockables;
	using CYVATRA.Social;
	using CYVATRA.World;
	using elbeRo.Debugging;

	using UnityEngine;


	/// <summary>
	/// Grid item showing one BasicPackage with its image, prices and badges, and either a buy or a
	/// preview button.
	/// </summary>
	public abstract class AbstractPackageItem : UIGridItem
	{
		[SerializeField, VerifyNotNull]
		UILabel packName;	// The name of the pack.
		
		[SerializeField, VerifyNotNull]
		protected UILabel discountPriceLabel; // The discounted sale price of the pack.
		
		[SerializeField, VerifyNotNull]
		UILabel originalPriceLabel; // The original price of the item.
		
		[SerializeField, VerifyNotNull]
		GameObject buyButton; //The buy button for the pack.
		
		[SerializeField, VerifyNotNull]
		GameObject previewButton; //The preview button for the outfit

		[SerializeField, VerifyNotNull]
		protected GameObject exclusiveBadge; // The exclusive badge that shows if the pack is exclusive.
		
		[SerializeField, VerifyNotNull]
		protected GameObject noAdsLabel; // Shows if the pack can remove ads.
		
		[SerializeField, VerifyNotNull]
		protected UITexture image; // Image of the pack.
		
		BasicPackage package; // The package the item is based on.
		public BasicPackage Package
		{
			get { return package; }
		}
		
		bool isAvailable = true;
		
		protected override void Awake()
		{
			base.Awake();
			
			// Add event listener on the buy button.
			if (buyButton)
			{
				UIEventListener.Get(buyButton).onClick = HandleBuyButtonClickEvent;
			}
			
			// Add event listener on the preview button.
			if (previewButton)
			{
				UIEventListener.Get(previewButton).onClick = HandlePreviewButtonClickEvent;
			}
		}
		
		// When the preview button is clicked.
		void HandlePreviewButtonClickEvent(GameObject go)
		{
			// Preview opens only for packs that are still locked and allow previewing; any other
			// click does nothing.
			if (Package && !Package.IsUnlocked && Package.AllowPreview)
			{
				OpenPreview();
			}
		}
		
		// When the item is clicked.
		void OnClick()
		{
			if (Package && !Package.IsUnlocked && Package.AllowPreview)
			{
				OpenPreview();
			}
		}
		
		// When the buy button is clicked.
		void HandleBuyButtonClickEvent(GameObject go)
		{
			if (Package)
			{
				IAPManager.Instance.PurchaseItemParentalGate(Package.IapItem.Sku);
			}
		}
		
		void OnActivateShopComplete(Menu menu)
		{
			if (Package)
			{
				IAPManager.Instance.PurchaseItemParentalGate(Package.IapItem.Sku);
			}
		}
		
		/// <summary> Updates the UI for the <see cref="BasicPackage"/> </summary>
		public virtual void UpdatePackageData(BasicPackage package)
		{
			// This calls base.UpdateData directly, because this.UpdateData calls back into this
			// method and would recurse.
			base.UpdateData();
			
			this.package = package;
			
			NGUITools.SetActive(image.gameObject, package.Image != null);
			if (package.Image != null)
			{
				image.mainTexture = package.Image;
				
				Vector2 size = package.GetSize();
				image.width = (int)size.x;
				image.height = (int)size.y;
			}
			
			// The whole item is hidden when the package cannot be purchased.
			NGUITools.SetActive(cachedGameObject, Package.CanBePurchased);
			
			// Exactly one of the buy and preview buttons is visible.
			NGUITools.SetActive(buyButton, !Package.AllowPreview);
			NGUITools.SetActive(previewButton, Package.AllowPreview);
			
			string price = string.Empty;
			// The price stays an empty string if GetPrice does not fill it.
			IAPManager.Instance.GetPrice(Package.IapItem.Sku, out price);
			discountPriceLabel.text = price;
			
			string originalPrice = string.Empty;
			IAPManager.Instance.GetPrice(package.IapItem.OriginalPriceSku, out originalPrice);
			// The original price appears only for discounted items whose original-price SKU
			// resolved to a non-empty price.
			originalPriceLabel.gameObject.SetActive(package.IapItem.HasDiscount && !string.IsNullOrEmpty(originalPrice));
			originalPriceLabel.text = originalPrice;
			
			NGUITools.SetActive(exclusiveBadge, package.IsExclusivePack);
			// Always hidden here; subclasses can turn it on after calling this.
			NGUITools.SetActive(noAdsLabel, false);
			
			packName.text = Localizer.Get(Package.PackageName);
		}

		/// <summary> Updates the UI </summary>
		public override void UpdateData ()
		{
			base.UpdateData();
			
			UpdatePackageData(Package);
		}
		
		public void OnPackItemBought(BasicPackage basicBackage)
		{
			// Purchases of other packs are ignored.
			if (Package == basicBackage && Package)
			{
				AchievementChecker.CheckAndReportShoppingAchievements();
				UpdateData();
			}
		}

		void OpenPreview()
		{
			// ShopBuy is opened with no item argument, so the chosen pack is handed over through
			// CurrentShopItem, set before the fade. MenuDeactivationType.None leaves the shop
			// active underneath.
			ShopManager.CurrentShopItem = Package;
			CameraFade.FadeIn(() =>
			{
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("ShopBuy", null, MenuDeactivationType.None);
				CameraFade.FadeOut();
			});			
		}
	}
}
