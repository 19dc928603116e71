/*
 * Base for a shop preview panel that shows one unlockable item with buy and cancel buttons. A
 * caller hands the item and the next menu's name to UpdateData, which stores them before running
 * the subclass's InitializeItem and then the menu-mode and buff hooks, so each hook can read item.
 * While enabled, the panel listens for finished IAP purchases. When the finished SKU matches the
 * shown item, it fades the camera, returns to the Shop menu and asks the subclass to scroll to the
 * bought item.
 */
namespace CYVATRA.UI.Shop
{
	using elbeRo.AssetVerifier.Attributes;
	using elbeRo.General;
	using elbeRo.Debugging;
	using elbeRo.Localization;
	using elbeRo.UI.Transition;
	using elbeRo.UI.Window;
	using CYVATRA.Events;
	using CYVATRA.Platform.IAP;
	using CYVATRA.Shop.Packages.Unlockables;
	using CYVATRA.UI.Menu;
	using elbeRo.Singleton;
	using UnityEngine;
	using elbeRo.Input;
	using CYVATRA.Shop;

	public abstract class AbstractPreviewContainer : CachedMonoBehaviour, ITransitionContainer
	{
		#region Fields
		[SerializeField, VerifyNotNull]
		GameObject buyButton;
		public GameObject BuyButton { get { return buyButton; } }
		
		[SerializeField, VerifyNotNull]
		protected GameObject cancelButton; // The back button.

		[SerializeField, VerifyNotNull, Header("Bottom Container")]
		protected UILabel buyButtonLabel; // The buy button label.

		[SerializeField]
		protected LocalizationSelector buyButtonLoca;

		[SerializeField, VerifyNotNull]
		protected GameObject removesAdsLabel; // The label that mean the pack owned removes ads
		
		//top container
		[SerializeField, VerifyNotNull, Header("Top Container")]
		protected UILabel speedLabel;
		
		[SerializeField, VerifyNotNull]
		protected UILabel airtimeLabel;
		
		[SerializeField, VerifyNotNull]
		protected GameObject buffsDisplay;
		#endregion Fields

		protected AbstractUnlockable item;
		protected string nextMenu;
		
		public virtual AbstractTransition[] Transitions
		{
			get
			{
				if (transitionsDoNotUseDirectly == null)
				{
					// Collected once on first access, including inactive children, and cached in
					// the backing field.
					transitionsDoNotUseDirectly = GetComponentsInChildren<AbstractTransition>(true);
				}

				return transitionsDoNotUseDirectly;
			}
		}
		/// <summary>
		/// Read only through Transitions, which fills it on first use.
		/// </summary>
		AbstractTransition[] transitionsDoNotUseDirectly;
		
		#region Unity
		protected override void Awake()
		{
			base.Awake();
			
			UIEventListener.Get(BuyButton).onClick = HandleBuyButtonClick;
			UIEventListener.Get(cancelButton).onClick = HandleCancelButtonClick;
		}
		
		protected override void OnEnable()
		{
			base.OnEnable();
			
			// Paired with the removal in OnDisable so that a hidden panel no longer reacts to
			// purchases.
			IAPManager.Instance.OnPurchaseFinished += HandlePurchaseFinishedEvent;
		}
		
		protected virtual void OnDisable()
		{
			IAPManager.Instance.OnPurchaseFinished -= HandlePurchaseFinishedEvent;
		}
		#endregion Unity
		
		#region Handler
		protected abstract void InitializeItem();
		protected abstract void HandleBuyButtonClick(GameObject go);
		protected abstract void HandleCancelButtonClick(GameObject go);
		protected abstract void ScrollToItem();
		#endregion Handler
		
		#region Methods
		/// <summary> Updates the UI. </summary>
		public virtual void UpdateData(AbstractUnlockable newItem, string nextMenu)
		{
			item = newItem;
			this.nextMenu = nextMenu;

			// Runs first so the later hooks see an initialized item.
			InitializeItem();
			UpdateMenuModeData();
			UpdateBuffDisplay();
		}
		
		public virtual void NavigateBack(Menu previousMenu)
		{
			// Routes back navigation through the cancel button's own click handler, so both paths
			// behave the same.
			cancelButton.SendMessage("OnClick");
		}
				
		protected virtual void UpdateMenuModeData()
		{
		}
		protected virtual void UpdateBuffDisplay()
		{
			if (buffsDisplay)
			{
				buffsDisplay.SetActive(true);
			}
		}
		
		// Open the More Coins menu (IAP).
		protected void OpenMoreCoinsMenu()
		{
			CameraFade.FadeIn(() =>
			{
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(UIPurchaseCreditsButtonOffer.GetMoreCoinsMenu()); 
				CameraFade.FadeOut();
			});
		}

		protected virtual void HandleAddCoinsClickEvent(GameObject go)
		{
			OpenMoreCoinsMenu();
		}

		protected virtual void HandlePurchaseFinishedEvent(bool success, string sku, bool restored)
		{
			// Skips purchases of other SKUs and items without an IAP entry; the success and
			// restored flags are not consulted.
			if (item && item.IapItem && sku == item.IapItem.Sku)
			{
				CameraFade.FadeIn();
				
				Menu shopMenu = MonoBehaviourSingleton<MenuManager>.Instance.GetMenu("Shop");
				// If Shop is already active, ShopBuy is closed first and the shop is reactivated
				// in the close callback; otherwise the shop is activated while the current menu is
				// deactivated. Both paths fade out only after scrolling.
				if (shopMenu && shopMenu.IsActive)
				{
					MonoBehaviourSingleton<MenuManager>.Instance.DeactivateMenu("ShopBuy", () =>
					{
						MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(shopMenu);
						ScrollToItem();
						CameraFade.FadeOut();
					});
				}
				else
				{
					MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(shopMenu, () =>
					{
						ScrollToItem();
						CameraFade.FadeOut();
					}, MenuDeactivationType.Deactivate);
				}
			}
		}
		
		protected virtual void OnReturnedToPool()
		{
		}
		#endregion Methods
	}
}
