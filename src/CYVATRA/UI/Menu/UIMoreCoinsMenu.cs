/*
 * More-coins shop menu that keeps its purchase buttons current. While enabled it listens for IAP
 * item updates, network reachability changes, successful purchases and ad-removal changes. Each of
 * these, as well as application focus and pause, calls UpdateData, which hides the no-ads label
 * and refreshes every UIPurchaseCreditsButton beneath the menu. A successful purchase or a back
 * navigation becomes a simulated click on the back button. On offer screens the normal or wide
 * earn-coins button is picked by screen aspect ratio.
 */
using CYVATRA.Events.IAP;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Pooling;
using CYVATRA.Ads;
using CYVATRA.Platform.IAP;
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.UI;
using CYVATRA.UI.Score;
using UnityEngine;
using elbeRo.UI.Window;
		
namespace CYVATRA.UI.Menu
{
	public class UIMoreCoinsMenu : UIMDSMenu 
	{
		#region Editor

		[SerializeField] 
		private GameObject backButton;

		[SerializeField] 
		private bool isOfferScreen;

		[SerializeField] 
		private GameObject buttonNormal;

		[SerializeField] 
		private GameObject buttonWide;

		[SerializeField]
		[VerifyNotNull]
		private GameObject noAdsLabel;

		#endregion
		
		#region AbstractMenu

		protected override void Awake()
		{
			base.Awake();
			
			if (backButton)
				UIEventListener.Get(backButton).onClick = HandleBackButtonClickedEvent;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			EventSystem.Instance.AddListener<UpdateIAPItemsEvent>(HandleUpdateIAPItemsEvent);
			EventSystem.Instance.AddListener<NetworkReachabilityEvent>(HandleNetworkReachabilityEvent);
			EventSystem.Instance.AddListener<PurchaseSucceededEvent>(HandlePurchaseSucceeded);
			// Removing before adding keeps the handler from being registered twice if OnEnable
			// runs again before OnDisable.
			AdsManager.OnDisableAdsChanged -= HandleDisableAdsChanged;
			AdsManager.OnDisableAdsChanged += HandleDisableAdsChanged;

			// Asks the IAP manager to connect each time the menu opens, before the buttons are
			// refreshed.
			IAPManager.Instance.TryConnect();

			if(isOfferScreen)
			{
				SwitchEarnCoinsButton();
			}
			UpdateData();
		}

		protected virtual void OnDisable()
		{
			EventSystem.Instance.RemoveListener<UpdateIAPItemsEvent>(HandleUpdateIAPItemsEvent);
			EventSystem.Instance.RemoveListener<NetworkReachabilityEvent>(HandleNetworkReachabilityEvent);
			EventSystem.Instance.RemoveListener<PurchaseSucceededEvent>(HandlePurchaseSucceeded);

			AdsManager.OnDisableAdsChanged -= HandleDisableAdsChanged;
		}

		private void OnApplicationFocus(bool focused)
		{
			UpdateData();
		}

		private void OnApplicationPause(bool paused)
		{
			UpdateData();
		}

		#endregion


		#region Public Methods

		public void UpdateData()
		{
			NGUITools.SetActive(noAdsLabel, false);

			// The true argument also takes buttons on inactive children, so hidden buttons are
			// already current when shown.
			var purchaseButtons = GetComponentsInChildren<UIPurchaseCreditsButton>(true);
			for (var i = 0; i < purchaseButtons.Length; i++)
				
				purchaseButtons[i].UpdateData();
		}

		#endregion


		#region Private Methods

		private void HandleDisableAdsChanged()
		{
			UpdateData();
		}

		private void HandlePurchaseSucceeded(PurchaseSucceededEvent e)
		{
			UpdateData();
			// Leaving goes through the back button's click, so it uses the listener registered in
			// Awake.
			backButton.SendMessage("OnClick");
		}

		private void HandleUpdateIAPItemsEvent(UpdateIAPItemsEvent ev)
		{
			UpdateData();
		}

		private void HandleNetworkReachabilityEvent(NetworkReachabilityEvent ev)
		{
			UpdateData();
		}

		private void HandleBackButtonClickedEvent(GameObject go)
		{
			MenuManager.Instance.NavigateBack();
		}

		private void SwitchEarnCoinsButton()
		{
			var resolution = Screen.currentResolution;
			var ratio = resolution.width / (float)resolution.height;
			// A 4:3 screen gives 1.333 and uses the normal button; 16:9 gives about 1.78 and uses
			// the wide one.
			var isNormalResolution = ratio <= 1.34;
			if (buttonNormal)
				NGUITools.SetActive(buttonNormal, isNormalResolution);

			if (buttonWide)
				NGUITools.SetActive(buttonWide, !isNormalResolution);
		}
		
		protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
		{
			backButton.SendMessage("OnClick");
		}

		#endregion
	}
}
