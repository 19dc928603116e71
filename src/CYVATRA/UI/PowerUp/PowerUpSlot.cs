/*
 * Fills one power-up row in the power-up dialogue. UpdatePower decides the name, the icon, and
 * which of the video button, bought badge, no-video message and enable toggle are visible, from
 * ownership, free-use availability and whether a rewarded video exists. The click handlers read
 * the power stored by UpdatePower, so it must run first. The video button runs the parental gate
 * and a rewarded video, temporarily activates the power, refreshes the HUD icons and closes the
 * dialogue. The buy button tears down the running show and its overlays, then goes through the
 * loading screen to the main menu scene and opens the shop on the powers category.
 */
using UnityEngine;

using elbeRo.General;
using CYVATRA.PowerUp;
using elbeRo.Singleton;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using elbeRo.Pooling;
using CYVATRA.Ads;
using CYVATRA.ThirdParty;
using elbeRo.StateMachine;
using CYVATRA.Show;
using elbeRo.UI.Window;
using elbeRo.Utilities;
using CYVATRA.UI.Shop;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Menu;
using CYVATRA.Shop;


namespace CYVATRA.UI.PowerUp
{
    public sealed class PowerUpSlot : CachedMonoBehaviour
    {
        #region Fields
        [SerializeField] private UILabel labelName;
        [SerializeField] private UISprite spritePower;

        [SerializeField] private GameObject viewVideoButton;
        [SerializeField] private GameObject boughtDisplay;
        [SerializeField] private GameObject noVideoDisplay;
        [SerializeField] private GameObject buyButton;

        [Header("Power Enable/Disable")]
        [SerializeField] private GameObject toggler;
        [SerializeField] private GameObject togglerActive;
        [SerializeField] private GameObject togglerInactive;

        /// <summary>
        /// Set only by UpdatePower; the toggle and video handlers dereference it.
        /// </summary>
        private PowerUpItem power;
        #endregion

        protected override void Awake ()
        {
            base.Awake ();

            // Every button is optional in the prefab; a handler is wired only when its object is
            // assigned.
            if (viewVideoButton != null)
            {
                UIEventListener.Get(viewVideoButton).onClick = HandleViewVideoClickEvent;
            }

            if (buyButton != null)
            {
                UIEventListener.Get(buyButton).onClick = HandleBuyButtonClickEvent;
            }

            if(toggler)
            {
                UIEventListener.Get(toggler).onClick = HandleTogglerClickEvent;
            }
        }

        public void UpdatePower(PowerUpItem power)
        {
            // Stored for the click handlers and GetPowerUpTrackString.
            this.power = power;

            if (labelName != null)
            {
                labelName.text = Localizer.Get(power.Name);
            }

            if (spritePower != null)
            {
                spritePower.ApplySerializedSprite(power.Icon, false, true);
            }

            bool owned = MonoBehaviourSingleton<PowerUpManager>.Instance.OwnsPowerUp(power.Id);
            bool videoGenerallyAvailable = AdsManager.HasRewardedVideo();

            // Free use button - only show is power is not owned, has free use available and video is available
            bool canFreeUse = !owned && power.IsFreeUseAvailable() && videoGenerallyAvailable;

            if (viewVideoButton != null)
            {
                // NGUITools.SetActive is used for these objects, so NGUI widgets underneath are
                // updated along with the active flag.
                NGUITools.SetActive(viewVideoButton, canFreeUse);
            }

            // Has bought - only shown when purchased
            if (boughtDisplay != null)
            {
                NGUITools.SetActive(boughtDisplay, owned);
            }

            // No video message - only shown when powerup not owned and free use not applicable (limit reached OR no ad to show)
            bool noVideoMessageAvailable = !owned && (!power.IsFreeUseAvailable() || !videoGenerallyAvailable);
            
            if (noVideoDisplay != null)
            {
                NGUITools.SetActive(noVideoDisplay, noVideoMessageAvailable);
             
            }

            if(toggler != null)
            {
                // The enable toggle exists only for owned powers; its active and inactive children
                // mirror PowerUpEnabled.
                NGUITools.SetActive(toggler, owned);

                bool tActive = MonoBehaviourSingleton<PowerUpManager>.Instance.PowerUpEnabled(power.Id);

                if(togglerActive)
                {
                    togglerActive.SetActive(tActive);
                }

                if(togglerInactive)
                {
                    togglerInactive.SetActive(!tActive);
                }
            }
        }

        public void EnableViewVideoButton (bool enabled)
        {
            // Switches only the collider, so the button stays visible but stops receiving clicks;
            // a Collider is required on the button object.
            viewVideoButton.GetComponent<Collider> ().enabled = enabled;
        }

        public void EnableBuyButton (bool enabled)
        {
            buyButton.GetComponent<Collider> ().enabled = enabled;
        }

        #region private Methods

        /// <summary>
        /// Flips the stored enabled state, then sets both visuals from the previous value instead
        /// of re-reading the manager.
        /// </summary>
        public void HandleTogglerClickEvent(GameObject toggler)
        {
            bool wasEnabled = MonoBehaviourSingleton<PowerUpManager>.Instance.PowerUpEnabled(power.Id);

            MonoBehaviourSingleton<PowerUpManager>.Instance.EnablePowerUp(power.Id, !wasEnabled);

            if(togglerActive)
            {
                togglerActive.SetActive(!wasEnabled);
            }

            if(togglerInactive)
            {
                togglerInactive.SetActive(wasEnabled);
            }
        }

        private void HandleViewVideoClickEvent(GameObject go)
        {
			// The gate identifier is suffixed with the power's name, so each power gets its own
			// gate id.
			MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("FreePowerUp_" + power.name, false, null, null, () => {
				Debug.Log ("[POWER] Video watch button clicked.");

                // Note that this should only available when a rewarded video is available
				AdsManager.ShowRewardedVideo ((bool success) => {

					// success when true means the player watched the whole video and didn't skip
					if (success) {
						Debug.Log("[POWER] Activating power");
						power.TemporarilyActivatePowerUp ();

						// After activation, every ActivePower under the current HUD is refreshed
						// so its icon switches to full opacity and starts its particles.
						AbstractHUDMenu hud = AbstractHUDMenu.CurrentHUD;

						if (hud != null) {
							var powerUps = hud.GetComponentsInChildren<ActivePower> ();

							foreach (var powerDisplay in powerUps) {
								powerDisplay.UpdateDisplay ();
							}
						}	
					} 

					// always hide the dialogue for this power after it watches or skips it
					MonoBehaviourSingleton<PowerUpDialogue>.Instance.CloseDialogue ();
                  
                }, AdLocation.General, true);

                // Track free power usage via video
                MonoBehaviourSingleton<SpilCYVATRA>.Instance.TrackRewardButtonClick (GetPowerUpTrackString(power));
            });
        }

        private void HandleBuyButtonClickEvent(GameObject go)
        {
            // Cancel powerup show when buy button pressed
            var currentShowRuntime = ShowRuntimeManager.CurrentShowRuntime;

            // Unity's object truth test, so a missing or destroyed runtime is skipped.
            if (currentShowRuntime)
            {
                currentShowRuntime.CancelShow();
            }

            // Hide the dialog
            MonoBehaviourSingleton<PowerUpDialogue>.Instance.Hide(null);

            // Remove any active score messages
            var messages = FindObjectsOfType<Score.ScoreMessageCYVATRA>();
            foreach (var message in messages)
            {
                // Score messages are pooled objects, so they are returned to the pool instead of
                // being destroyed.
                GameObjectPool.ReturnToPool((message as Component).gameObject);
            }

            // Hide movie bars
            MovieBars.Hide();

            // Flag the powerdialogue that we are going to shop menu
            MonoBehaviourSingleton<PowerUpDialogue>.Instance.IsChangingToShop = true;

            // Exit tryout mode
            ShopManager.ExitTryOutMode();

            // Captured before the loading screen becomes current, so the completion callback can
            // still remove the menu that was open.
            elbeRo.UI.Window.Menu lastMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;

            // Go to loadingscreen
            MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LoadingScreen", complete: () =>
            {
                // clear last menu
                MonoBehaviourSingleton<MenuManager>.Instance.DeactivateMenuImmediately(lastMenu);

                lastMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;

                // Load actual menu scene
                SceneUtility.LoadScene("MainMenu", sceneName => {

                    // flag the dialog that this change is done
                    MonoBehaviourSingleton<PowerUpDialogue>.Instance.IsChangingToShop = false;

                    // Activate shop menu
                    AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Powers);
                });

            }, deactivationType: MenuDeactivationType.None);
        }

        /// <summary>
        /// Only DoubleJump and Parachute have tracking names; any other power yields an empty
        /// string, which is still passed to the tracking call.
        /// </summary>
        private string GetPowerUpTrackString(PowerUpItem power)
        {
            switch (power.Id)
            {
                case PowerUpType.DoubleJump:
                    return "power_double_jump";
                case PowerUpType.Parachute:
                    return "power_parachute";
                default:
                    return string.Empty;
            }
        }
        #endregion

    }
}
