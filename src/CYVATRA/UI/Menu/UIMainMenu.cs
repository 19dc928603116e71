using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Platform;
using elbeRo.Singleton;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Platform.News;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.ThirdParty;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Shop;
using elbeRo.UI.Window;
using UnityEngine;
using System;
using System.Collections;

namespace CYVATRA.UI.Menu
{
    public sealed class UIMainMenu : UIMDSMenu
    {
        // Unity Methods
        protected override void Awake()
        {
            base.Awake();

            if (!elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.IsConnected)
            {
				elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.ShowConnectingDialogs = false;
                elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.TryConnect();
				elbeRo.Singleton.AbstractSingleton<IAPManager>.Instance.ShowConnectingDialogs = true;
            }

            if(startButton)
                UIEventListener.Get(startButton).onClick = HandleStartButtonClickEvent;
            
            if(achievementsButton)
                UIEventListener.Get(achievementsButton).onClick = HandleAchievementsButtonClickEvent;

            if(optionsButton)
                UIEventListener.Get(optionsButton).onClick = HandleOptionsButtonClickEvent;

            if(facebookButton)
                UIEventListener.Get(facebookButton).onClick = HandleFacebookButtonClickEvent;

            if(parentalButton)
                UIEventListener.Get(parentalButton).onClick = HandleParentalButtonClickEvent;
			
            if(cyvatra2PromotionButton)
                UIEventListener.Get(cyvatra2PromotionButton).onClick = HandleCYVATRA2PromotionClickEvent;

            if(dealPromotionButton)
                UIEventListener.Get(dealPromotionButton).onClick = HandleDealPromotionButtonClickEvent;

            UIEventListener.Get(newsButton).onClick = HandleNewsButtonClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
			
            // Show promotion for CYVATRA 2 if remote controlled variable says so..
            if(cyvatra2PromotionButton)
                cyvatra2PromotionButton.SetActive(IsCYVATRA2PromotionEnabled());

            if (dealPromotionButton)
                dealPromotionButton.SetActive(LocalPlayer.DealPromotionActive);
					
            // Disable achivements button
            if(achievementsButton)
                achievementsButton.SetActive(false);

            // Reorganise the buttons
            buttonContainer.Reposition();
         
		 	UpdateNews();
        }

        private bool IsCYVATRA2PromotionEnabled()
        {
            string isEnabled = MonoBehaviourSingleton<SpilCYVATRA>.Instance.GetConfig("cyvatra2promo");
            return !string.IsNullOrEmpty(isEnabled) && isEnabled.Equals("1");
        }
        
        public override void Activate(Action onComplete)
        {
            base.Activate(() => {

                bool isFirstAppStart = PlayerPrefsManager.GetBool("FirstAppStart", true);
                PlayerPrefsManager.SetBool("FirstAppStart", false);

                // If this was the first app start and if the app runs on an iOS device
                // then first show the money warning dialogue. One the close button is pressed then the daily login process starts.
                if (Application.platform == RuntimePlatform.IPhonePlayer && isFirstAppStart != false)
                {
                    MonoBehaviourSingleton<MoneyWarningDialogue>.Instance.Show(() => {
                        ShowDailyLogin();
                    });
                }
                else{ 
                    ShowDailyLogin();
                }

                if (onComplete != null)
                    onComplete();
            });
        }
        
        private void ShowDailyLogin()
        {
            // Keep this for possible incentivised reward
            MonoBehaviourSingleton<RewardManager>.Instance.ShowDailyLogin();
        }
        
        private void HandleStartButtonClickEvent(GameObject go)
        {
            MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("WorldSelection", null, MenuDeactivationType.Deactivate);
        }
        
        private void HandleAchievementsButtonClickEvent(GameObject go)
        {
        }

        private void HandleOptionsButtonClickEvent(GameObject go)
        {
            // Activate the options menu wrapped in a CameraFade scope.
            CameraFade.FadeIn(() => {
                MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("OptionsMenu", null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });
        }
        
        private void HandleFacebookButtonClickEvent(GameObject go)
        {
            elbeRo.General.Coroutine.Create(OpenFacebookPage(), true, null);
        }
        
        private void HandleParentalButtonClickEvent(GameObject go)
        {
            MonoBehaviourSingleton<CopyrightDialogue>.Instance.Show();
        }

        private void HandleCYVATRA2PromotionClickEvent(GameObject button)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.showsequel");
        }

        private IEnumerator OpenFacebookPage()
        {           
            leftApp = false;
            Application.OpenURL("fb://page/100000000000000");

            yield return new WaitForSeconds(1f);

            if (leftApp)
                leftApp = false;
            else
                Application.OpenURL("https://www.facebook.com/100000000000000");
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
                leftApp = true;
        }
        
        // GameMenu Methods

        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            #if !UNITY_EDITOR
            if (!MonoBehaviourSingleton<MenuManager>.Instance.IsAnyDialogActive)
            {
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    var activityClass = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    activityClass.Call<bool>("moveTaskToBack", true);
                }
            }
            #endif
            return;
        }

        private void HandleNewsButtonClickEvent(GameObject button)
        {
            if (currentNews != null)
            {
                currentNews.OnClick();
            }
        }

        private void HandleDealPromotionButtonClickEvent(GameObject go)
        {
            var component = LocalPlayer.CurrentDealPromotion.GetComponent<PromotionDealComponent>();

            // target the component with the same item as the dealItem
            var abstractUnlockable = component.TargetUnlockable;

            if (abstractUnlockable)
            {
                var shopMenu = elbeRo.Singleton.MonoBehaviourSingleton<MenuManager>.Instance.GetMenu("ShopBuy");
                if (shopMenu is UIShopBuyMenu)
                {
                    ShopManager.CurrentShopItem = abstractUnlockable;
                }

                CameraFade.FadeIn(() => {

                    MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(shopMenu, () => {
                        CameraFade.FadeOut();
                    }, MenuDeactivationType.Deactivate);
                });
            }
            else
            {
                Debug.LogWarning("Trying to open an incompatible IAP item as a promotion deal: " + component.DealItem.name);
            }
        }

        private void UpdateNews()
        {
            currentNews = NewsDatabase.GetLatestNews();
            newsButton.SetActive(currentNews != null);

            if (currentNews != null)
            {
                newsTitleLabel.text = currentNews.GetLocalizedTitle();

                newsImage.ApplySerializedSprite(currentNews.GetImage(), true, false);
            }
        }

        [SerializeField, Header("Buttons")]
        private GameObject startButton;
        
        [SerializeField]
        private GameObject achievementsButton;
        
        [SerializeField]
        private GameObject optionsButton;

        [SerializeField]
        private GameObject facebookButton;

        [SerializeField]
        private GameObject parentalButton;

        [SerializeField]
        private GameObject cyvatra2PromotionButton;

        [SerializeField]
        private UIWidgetContainer buttonContainer;

        [SerializeField]
        private GameObject dealPromotionButton;


        [SerializeField, VerifyNotNull, Header("News")]
        private UISprite newsImage;

        [SerializeField, VerifyNotNull]
        private UILabel newsTitleLabel;

        [SerializeField, VerifyNotNull]
        private GameObject newsButton;
			
        private INews currentNews;

        // Private vars
        
        private bool leftApp;
    }
}
