/*
 * Drives the outfit shop page: it shows the current costume's airtime and speed levels as
 * 11-segment bars with paid or ad-rewarded upgrade buttons, and reacts to costume, ad and purchase
 * events. Each refresh goes from UpdateData through UpdateSkillsData into one skill's update
 * method, which rebuilds its bar and hands the fill to UpdateUpgradeBar, either instantly or via a
 * coroutine stored in a field so it can be killed later. Listeners are added in OnEnable and
 * removed in OnDisable, so only an enabled menu reacts. An upgrade event chains bar fill, then
 * trail, then the effect on the costume preview, through nested completion callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI.Stretching;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Events.Costumes;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using CYVATRA.GameLogic;
using CYVATRA.Ads;
using CYVATRA.Platform.IAP.Components;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages.Unlockables;
using CYVATRA.UI.Dialogues;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/UI/Shop/ShopOutfitMenu")]
    public sealed class UIShopOutfitMenu : AbstractShopMenu
    {
        [SerializeField]
        [HeaderAttribute("Upgrades")]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeSpeedButton;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeAirTimeButton;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject freeAirTimeButton;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject freeSpeedButton;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeBarSegment;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject airTimeContainer;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject speedContainer;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UIStretchWidget speedStretch;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UIStretchWidget airtimeStretch;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UIWidgetContainer airtimeBar;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UIWidgetContainer speedBar;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UILabel airtimeLabel;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UILabel speedLabel;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UILabel airtimeCostsLabel;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private UILabel speedCostsLabel;
        /// <summary>
        /// Colours for lit and unlit bar segments; a segment is lit when its index is below the
        /// skill value times ten.
        /// </summary>
        [SerializeField]
        private Color segmentEnabledColor = Color.yellow;
        [SerializeField]
        private Color segmentDisabledColor = Color.white;
        /// <summary>
        /// Seconds of real time between lighting successive segments in animated fills; with 0.5
        /// and a value of 6 the fill takes 3 seconds.
        /// </summary>
        [SerializeField]
        private float upgradeBarFillInterval = 0.5f;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeCoinEffect;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeSparkleEffect;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private AudioObject upgradeSound;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeTrailEffect;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeAirtimeEffect;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject upgradeSpeedEffect;
        [SerializeField]
        [HeaderAttribute("Promotion Deal")]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject dealPromotionButton;
        [SerializeField]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject freeCoinsButton;
        [SerializeField]
        [HeaderAttribute("Dress Up")]
        [elbeRo.AssetVerifier.Attributes.VerifyNotNull]
        private GameObject dressUpButton;
        /// <summary>
        /// Hold the running animated fill for each bar so a new update or OnDisable can stop it;
        /// they stay null after an instant fill.
        /// </summary>
        private elbeRo.General.Coroutine speedUpgradeBarFillCoroutine;
        private elbeRo.General.Coroutine airtimeUpgradeBarFillCoroutine;
        protected override void Awake()
        {
            base.Awake();
            // The segment template is hidden so that only the pooled copies made in
            // CreateUpgradeBarSegments appear in the bars.
            upgradeBarSegment.SetActive(false);
            UIEventListener.Get(upgradeSpeedButton).onClick = HandleUpgradeSpeedButtonClickEvent;
            UIEventListener.Get(freeSpeedButton).onClick = HandleFreeSpeedButtonClickEvent;
            UIEventListener.Get(upgradeAirTimeButton).onClick = HandleUpgradeAirTimeButtonClickEvent;
            UIEventListener.Get(freeAirTimeButton).onClick = HandleFreeAirTimeButtonClickEvent;
            UIEventListener.Get(dressUpButton).onClick = HandleDressUpButtonClickEvent;
            UIEventListener.Get(dealPromotionButton).onClick = HandleDealPromotionButtonClickEvent;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // The refresh runs before the listeners are attached, so the first display is an
            // instant fill with no animation.
            UpdateData();
            elbeRo.EventSystems.EventSystem.Instance.AddListener<CostumeUpgradeEvent>(HandleUpgradeEvent);
            CostumeManager.OnCostumeChanged += HandleCostumeChangeEvent;
            // Removing first keeps a second enable from subscribing the handler twice.
            AdsManager.OnDisableAdsChanged -= HandleDisableAdsChanged;
            AdsManager.OnDisableAdsChanged += HandleDisableAdsChanged;
            dressUpButton.SetActive(GameSettings.DressUpEnabled);
            // The free coins and deal promotion buttons are mutually exclusive, switched by
            // whether a deal promotion is active.
            freeCoinsButton.SetActive(!LocalPlayer.DealPromotionActive);
            dealPromotionButton.SetActive(LocalPlayer.DealPromotionActive);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            CostumeManager.OnCostumeChanged -= HandleCostumeChangeEvent;
            elbeRo.EventSystems.EventSystem.Instance.RemoveListener<CostumeUpgradeEvent>(HandleUpgradeEvent);
            AdsManager.OnDisableAdsChanged -= HandleDisableAdsChanged;
            // A fill left running would keep recolouring segments and later fire its completion
            // callback after the menu is gone.
            if (speedUpgradeBarFillCoroutine)
            {
                speedUpgradeBarFillCoroutine.KillCoroutine();
                speedUpgradeBarFillCoroutine = null;
            }
            if (airtimeUpgradeBarFillCoroutine)
            {
                airtimeUpgradeBarFillCoroutine.KillCoroutine();
                airtimeUpgradeBarFillCoroutine = null;
            }
        }

        void OnApplicationFocus(bool focused)
        {
            // Both focus and pause handlers ignore their flag, so the menu refreshes when the app
            // leaves and when it returns, which also rechecks rewarded video availability.
            UpdateData();
        }

        void OnApplicationPause(bool paused)
        {
            UpdateData();
        }

        /// <summary>
        /// An interval of 0 repaints the bars at once; a positive interval animates them segment by
        /// segment.
        /// </summary>
        private void UpdateData(float interval = 0)
        {
            UpdateSkillsData(interval);
            UpdateCategories();
        }

        private void UpdateSkillsData(float interval = 0)
        {
            var costume = CostumeManager.CurrentCostume;
            UpdateAirTimeData(costume, interval);
            UpdateSpeedData(costume, interval);
        }

        private void UpdateAirTimeData(CostumeItem costume, float interval = 0, System.Action onComplete = null)
        {
            // When the container is inactive nothing is updated and onComplete is never called, so
            // any effects chained on it do not play.
            if (airTimeContainer.activeInHierarchy)
            {
                // The free button replaces the paid one only while free upgrades are allowed, a
                // rewarded video is ready and the skill is below the free cap.
                var showFreeUpgrade = GameSettings.AllowFreeSkillUpgrades && AdsManager.HasRewardedVideo() && costume.AirTime < GameSettings.MaxFreeUpgradeValue;
                var costs = costume.GetNextAirTimeUpgradeCosts();
                // The paid button is hidden both when the cost is zero or less and when the free
                // button is shown.
                upgradeAirTimeButton.SetActive(costs > 0 && !showFreeUpgrade);
                freeAirTimeButton.SetActive(showFreeUpgrade);
                // P0 formats the fraction as a whole percentage, so 0.65 becomes 65 % in the
                // current culture's style.
                airtimeLabel.text = String.Format("{0:P0}", costume.AirTime);
                airtimeCostsLabel.text = costs.IntToStringCulture();
                var upgradeSegments = new List<UISprite>();
                // The bar is rebuilt from fresh pooled segments on every refresh, and the new list
                // is what the fill works on.
                CreateUpgradeBarSegments(upgradeSegments, airtimeBar);

                // The old fill is stopped before replacing it, so two fills never colour the same
                // bar.
                if (airtimeUpgradeBarFillCoroutine)
                    airtimeUpgradeBarFillCoroutine.KillCoroutine();

                // Fractional levels round down: AirTime 0.65 gives (int)6.5 = 6, lighting segments
                // 0 to 5 out of 11.
                airtimeUpgradeBarFillCoroutine = UpdateUpgradeBar(upgradeSegments, (int)(costume.AirTime*10), interval, onComplete);
                airtimeStretch.ApplyStretch();
            }
        }

        /// <summary>
        /// Mirrors UpdateAirTimeData for speed, with the same inactive-container and
        /// free-versus-paid rules.
        /// </summary>
        private void UpdateSpeedData(CostumeItem costume, float interval = 0, System.Action onComplete = null)
        {
            if (speedContainer.activeInHierarchy)
            {
                var showFreeUpgrade = GameSettings.AllowFreeSkillUpgrades && AdsManager.HasRewardedVideo() && costume.Speed < GameSettings.MaxFreeUpgradeValue;
                var costs = costume.GetNextSpeedUpgradeCosts();
                upgradeSpeedButton.SetActive(costs > 0 && !showFreeUpgrade);
                freeSpeedButton.SetActive(showFreeUpgrade);
                speedLabel.text = String.Format("{0:P0}", costume.Speed);
                speedCostsLabel.text = costs.IntToStringCulture();
                var upgradeSegments = new List<UISprite>();
                CreateUpgradeBarSegments(upgradeSegments, speedBar);

                if (speedUpgradeBarFillCoroutine)
                    speedUpgradeBarFillCoroutine.KillCoroutine();

                // Speed 0.42 gives 4 lit segments, since the product 4.2 is truncated.
                speedUpgradeBarFillCoroutine = UpdateUpgradeBar(upgradeSegments, (int)(costume.Speed*10), interval , onComplete);
                speedStretch.ApplyStretch();
            }
        }

        /// <summary>
        /// With a positive interval this returns the started fill coroutine and onComplete runs
        /// when it ends; otherwise it colours every segment at once, calls onComplete synchronously
        /// and returns null.
        /// </summary>
        private elbeRo.General.Coroutine UpdateUpgradeBar(IList<UISprite> segments, int value, float interval = 0, System.Action onComplete = null)
        {
            if (interval > 0)
                return elbeRo.General.Coroutine.Create(FillUpgradeBarOverTime(segments, value, interval, onComplete));

            for (int i = 0; i < segments.Count; i++)
            {
                segments[i].color = i < value ? segmentEnabledColor : segmentDisabledColor;
            }
            if (onComplete != null)
                onComplete();
            return null;
        }

        private IEnumerator FillUpgradeBarOverTime(IList<UISprite> segments, int value, float interval, System.Action onComplete)
        {
            // Every segment is reset to unlit first, so the animation always starts from an empty
            // bar.
            for (int i = 0; i < segments.Count; i++)
            {
                segments[i].color = segmentDisabledColor;
            }

            // Each segment waits one interval before lighting, so the first appears after one
            // interval; with a value of 0 the loop is skipped and onComplete runs at once.
            for (int i = 0; i < segments.Count && i < value; i++)
            {
                // Real-time waits keep the fill moving even when the game's time scale is changed.
                yield return new WaitForSecondsRealtime(interval);

                segments[i].color = segmentEnabledColor;
            }

            if (onComplete != null)
                onComplete();
        }

        /// <summary>
        /// Appends exactly 11 segments to result, after clearing the container's previous UISprite
        /// items.
        /// </summary>
        private void CreateUpgradeBarSegments(IList<UISprite> result, UIWidgetContainer container)
        {
            const int barSegments = 11;

            container.ClearItems<UISprite>(false);

            for (int i = 0; i < barSegments; i++)
            {
                var segment = GameObjectPool.Instantiate(upgradeBarSegment, container.transform);
                // Copies of the deactivated template come out inactive, so each one is switched on
                // here.
                segment.SetActive(true);
                result.Add(segment.GetComponent<UISprite>());
            }
            // Lays the new segments out in the container.
            container.Reposition();
        }

        private void HandleDisableAdsChanged()
        {
            UpdateData();
        }

        private void HandleCostumeChangeEvent(CostumeItem costume)
        {
            // A costume change animates both bars using the configured interval.
            UpdateData(upgradeBarFillInterval);
        }

        /// <summary>
        /// The sound plays for any skill, while the coin effect, animated bar fill, trail and
        /// preview effect are chained only for Airtime and Speed.
        /// </summary>
        private void HandleUpgradeEvent(CostumeUpgradeEvent @event)
        {
            AudioManager.Play(upgradeSound);

            switch (@event.Skill)
            {
                case Skill.Airtime:
                    GameObjectPool.Instantiate(upgradeCoinEffect, upgradeAirTimeButton.transform, upgradeAirTimeButton.transform.position);
                    UpdateAirTimeData(@event.Costume, upgradeBarFillInterval, () =>
                    {
                        ShowTrailEffect(upgradeAirTimeButton.transform, () =>
                        {
                            // The target position is computed again when the trail ends, so it
                            // follows the preview if it has moved.
                            ShowUpgradeEffectOnCostume(upgradeAirtimeEffect, GetTrailEffectTargetScreenPosition());
                        });
                    });
                    break;
                case Skill.Speed:
                    GameObjectPool.Instantiate(upgradeCoinEffect, upgradeSpeedButton.transform, upgradeSpeedButton.transform.position);
                    UpdateSpeedData(@event.Costume, upgradeBarFillInterval, () =>
                    {
                        ShowTrailEffect(upgradeSpeedButton.transform, () =>
                        {
                            ShowUpgradeEffectOnCostume(upgradeSpeedEffect, GetTrailEffectTargetScreenPosition());
                        });
                    });
                    break;
            }
        }

        /// <summary>
        /// Restored purchases skip the per-item handlers but still refresh the categories. Each
        /// handler checks for its own component, so one item can trigger several.
        /// </summary>
        protected override void HandlePurchaseSucceeded(Events.IAP.PurchaseSucceededEvent @event)
        {
            if (!@event.Restored)
            {
                HandleCostumePackagePurchaseSucceeded(@event.Item);
                HandlePowerUpPurchaseSucceeded(@event.Item);
                HandleLimitedDealPurchaseSucceeded(@event.Item);
            }
            UpdateCategories();
        }

        private void HandleDressUpButtonClickEvent(GameObject go)
        {
            // The click is ignored while the dress up menu is already active.
            if(MenuManager.Instance.GetMenu("DressUpMenu").IsDeactivated)
            {
                CameraFade.FadeIn(() => 
                {
                    // MenuDeactivationType.None keeps this menu in place under the dress up menu.
                    MenuManager.Instance.ActivateMenu("DressUpMenu", null, MenuDeactivationType.None);
                    CameraFade.FadeOut();
                });
            }
        }

        private void HandleCostumePackagePurchaseSucceeded(Platform.IAP.IAPItemSettings item)
        {
            var package = item.GetComponent<PackageComponent>();
            if (package)
            {
                // Packages with a scroll target clear the ShowWheelDirectly preference and switch
                // the shop to the Outfits category before the grids are told.
                if (package.Package.ScrollTarget)
                {
                    elbeRo.Platform.PlayerPrefsManager.SetBool("ShowWheelDirectly", false);
                    SwitchToCategory(ShopCategoryType.Outfits, false);
                }
                (outfits.CategoryGrid as ShopGrid).OnPackItemBought(package.Package);
                (sales.CategoryGrid as SalesGrid).OnPackItemBought(package.Package);
            }
        }

        private void HandlePowerUpPurchaseSucceeded(Platform.IAP.IAPItemSettings item)
        {
            var powerItem = item.GetComponent<PowerUpComponent>();
            if (powerItem != null)
            {
                var powersCategory = GetComponentInChildren<ShopPowersGrid>();
                if (powersCategory != null)
                {
                    powersCategory.Buy(powerItem.Power);
                }
            }
        }

        private void HandleLimitedDealPurchaseSucceeded(Platform.IAP.IAPItemSettings item)
        {
            var limitedDeal = item.GetComponent<LimitedDealComponent>();
            if (limitedDeal != null)
            {
                var salesCategory = GetComponentInChildren<SalesGrid>();
                if (salesCategory != null)
                {
                    var costume = limitedDeal.Costume;
                    salesCategory.BuyLimitedItem(costume, limitedDeal.CoinGift);
                }
                // Any child with an OnLimitedItemBought method gets the deal id; children without
                // one are skipped without an error.
                BroadcastMessage("OnLimitedItemBought", limitedDeal.DealId, SendMessageOptions.DontRequireReceiver);
            }
        }

        private void HandleUpgradeSpeedButtonClickEvent(GameObject button)
        {
            var currentCostume = CostumeManager.CurrentCostume;
            var error = LocalPlayer.TryUpgradeSpeed(currentCostume);
            // Only the NotEnoughCredits flag is acted on here; any other error bits are ignored.
            if ((error & UpgradeError.NotEnoughCredits) != 0)
            {
                OpenMoreCoinsMenu();
            }
        }

        private void HandleUpgradeAirTimeButtonClickEvent(GameObject button)
        {
            var currentCostume = CostumeManager.CurrentCostume;
            var error = LocalPlayer.TryUpgradeAirTime(currentCostume);
            if((error & UpgradeError.NotEnoughCredits) != 0)
            {
                OpenMoreCoinsMenu();
            }
        }

        private void HandleFreeAirTimeButtonClickEvent(GameObject go)
        {
            // The parental gate runs first, and the rewarded video is requested only from the
            // gate's final callback.
            MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("FreeSkillUpgrade", false, null, null, () =>
            {
                AdsManager.ShowRewardedVideo((success) =>
                {
                    if (success)
                    {
                        LocalPlayer.CurrentFreeUpgrade = Skill.Speed;
                        CostumeManager.CurrentCostume.UpgradeAirTime();
                    }
                    // The menu refreshes whether or not the video succeeded.
                    UpdateData();
                }, CYVATRA.Ads.AdLocation.Outfits, eventParams: new Dictionary<string, object>{{ "location", "Free Skill upgrade " + Skill.Airtime }});
            });
        }

        private void HandleFreeSpeedButtonClickEvent(GameObject go)
        {
            MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("FreeSkillUpgrade", false, null, null, () =>
            {
                AdsManager.ShowRewardedVideo((success) =>
                {
                    if (success)
                    {
                        LocalPlayer.CurrentFreeUpgrade = Skill.Airtime;
                        CostumeManager.CurrentCostume.UpgradeSpeed();
                    }
                    UpdateData();
                }, CYVATRA.Ads.AdLocation.Outfits, eventParams:new Dictionary<string, object>{{ "location", "Free Skill upgrade " + Skill.Speed }});
            });
        }

        private void HandleDealPromotionButtonClickEvent(GameObject go)
        {
            var promotionDealComponent = LocalPlayer.CurrentDealPromotion.GetComponent<CYVATRA.Platform.IAP.Components.PromotionDealComponent>();
            var targetUnlockable = promotionDealComponent.TargetUnlockable;
            if(targetUnlockable)
            {
                var shopMenu = MenuManager.Instance.GetMenu("ShopBuy");
                // The shop item is set only when the menu is a UIShopBuyMenu, but the menu is
                // activated either way.
                if(shopMenu is UIShopBuyMenu)
                {
                    ShopManager.CurrentShopItem = targetUnlockable;
                }

                CameraFade.FadeIn(() => 
                {
                    // Unlike the dress up button, this activation deactivates the current menu,
                    // and the fade out waits for the activation callback.
                    MenuManager.Instance.ActivateMenu(shopMenu, () =>
                    {
                        CameraFade.FadeOut();
                    }, MenuDeactivationType.Deactivate);
                });
            }
            else
            {
                Debug.LogWarning("Trying to open an incompatible IAP item as a promotion deal: "+ promotionDealComponent.DealItem.name);
            }
        }

        private void ShowUpgradeEffectOnCostume(GameObject effectPrefab, Vector3 screenPosition)
        {
            var effect = GameObjectPool.Instantiate(effectPrefab, cachedTransform, screenPosition);
        }

        /// <summary>
        /// Maps the costume preview from the main camera's viewport into the UI camera's world
        /// space, so effects parented under this menu line up with the 3D preview.
        /// </summary>
        private Vector3 GetTrailEffectTargetScreenPosition()
        {
            var targetTransform = ShopPreview.Current.cachedTransform;
            Vector3 viewPort = Camera.main.WorldToViewportPoint(targetTransform.position);
            return UICamera.currentCamera.ViewportToWorldPoint(viewPort);
        }

        private void ShowTrailEffect(Transform from, System.Action onCompleted)
        {
            var sparkleEffectScreenPosition = GetTrailEffectTargetScreenPosition();
            ShowUpgradeTrailEffect(from.position, sparkleEffectScreenPosition, onCompleted);
        }

        /// <summary>
        /// The trail is taken from the pool at the start position under this menu; when the
        /// GoTweenConfig's onComplete fires, its particle system and child systems stop and
        /// onCompleted runs.
        /// </summary>
        public void ShowUpgradeTrailEffect(Vector3 fromScreenPosition, Vector3 toScreenPosition, System.Action onCompleted)
        {
            var trailInstance = GameObjectPool.Instantiate(upgradeTrailEffect, cachedTransform, fromScreenPosition);

            Go.to(trailInstance.transform, 0.5f, new GoTweenConfig()
            .position(toScreenPosition)
            .onComplete((goTween) =>
            {
                var trailParticleSystem = trailInstance.GetComponent<ParticleSystem>();
                trailParticleSystem.Stop(true);
                if(onCompleted != null)
                    onCompleted();
            }));
        }
    }
}
