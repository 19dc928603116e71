/*
 * Shows the result of a rewarded video and then leaves the menu on its own. UpdateMenu(true) swaps
 * the watch panel for the thank-you panel, credits the coins and sends a WatchedVideoEvent.
 * UpdateMenu(false) hides both panels and shows only the no-video text. Activate schedules
 * NavigateBack half a second after the base activation completes. The back button, OnDisable and a
 * repeated Activate each kill any pending timer first, so that one navigation request can never
 * fire twice.
 */
using System;
using UnityEngine;
using elbeRo.Localization;
using CYVATRA;
using CYVATRA.Events;
using CYVATRA.GameLogic;
using CYVATRA.UI.Menu;
using SpilGames.Unity.Helpers.PlayerData;
using elbeRo.UI.Window;
using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.Attributes;
using elbeRo.Extensions;
using elbeRo.EventSystems;
using Coroutine = elbeRo.General.Coroutine;

namespace CYVATRA.UI.Menu
{
    /// <summary>
    /// UI Component that handles the display of the rewarded video menu.
    /// </summary>
    public sealed class UIChartboostVideoMenu : UIMDSMenu
    {
        #region Unity Inspector Variables

        /// <summary>
        /// Used by both outcomes: it holds either the two localized thank-you lines or the no-video
        /// text.
        /// </summary>
        [SerializeField]
        private UILabel messageLabel;
        [SerializeField]
        private UILabel finishedCoinsLabel;
        [LocalizedString]
        [SerializeField]
        private string thankYouLocaId;
        [LocalizedString]
        [SerializeField]
        private string rewardLocaId;
        [LocalizedString]
        [SerializeField]
        private string noVideoAvailableLocaId;
        [SerializeField]
        private GameObject watchContainer;
        [SerializeField]
        private GameObject finishedContainer;
        [SerializeField]
        private GameObject backButton;

        #endregion

        #region Member Variables

        /// <summary>
        /// The delayed NavigateBack started in Activate; it is null when nothing is scheduled.
        /// </summary>
        private Coroutine navigateBackCoroutine;

        #endregion

        #region Unity Methods

        protected override void Awake()
        {
            base.Awake();
            if (backButton)
            {
                // NGUI's UIEventListener calls this delegate on click, and HandleNavigateBack
                // reaches it too by sending OnClick to the same button.
                UIEventListener.Get(backButton).onClick = this.HandleBackButtonClickedEvent;
            }
        }

        private void OnDisable()
        {
            if (navigateBackCoroutine != null)
            {
                // Stops a pending auto-navigation, so that a disabled menu does not navigate back
                // later.
                navigateBackCoroutine.KillCoroutine();
                navigateBackCoroutine = null;
            }
        }

        #endregion

        #region Member Methods
        private void DisplayThankYouMessage()
        {
            NGUITools.SetActive(watchContainer, false);
            NGUITools.SetActive(finishedContainer, true);


            // Two localized strings joined by a newline: the thanks on the first line and the
            // reward text on the second.
            messageLabel.text = Localizer.Get(this.thankYouLocaId) + "\n" + Localizer.Get(this.rewardLocaId);
            // Shows the reward with the culture-aware formatter, e.g. 50 coins shows as "+ 50".
            this.finishedCoinsLabel.text = "+ " + GameSettings.RewardedVideoCoins.IntToStringCulture();
        }

        private void DisplayNoVideoMessage()
        {
            // Both panels are hidden, so for the failure case only messageLabel remains visible.
            NGUITools.SetActive(finishedContainer, false);
            NGUITools.SetActive(watchContainer, false);
            messageLabel.text = Localizer.Get(this.noVideoAvailableLocaId);
        }

        #endregion

        #region MenuBase

        /// <inheritdoc />
        public override void Activate(Action onComplete)
        {

            // After 0.5 sec start navigating back
            base.Activate(() =>
            {
                // Kills any earlier timer, so that repeated activations never stack two
                // NavigateBack calls.
                if (this.navigateBackCoroutine != null)
                {
                    navigateBackCoroutine.KillCoroutine();
                    navigateBackCoroutine = null;
                }
                // The timer starts only after the base activation finishes, so the menu closes
                // itself 0.5 seconds after it is fully shown.
                this.navigateBackCoroutine = Coroutine.WaitForSeconds(0.5f, () =>
                {
                    MonoBehaviourSingleton<MenuManager>.Instance.NavigateBack();
                });
                // The caller's callback runs right after scheduling, not after the navigation.
                if (onComplete != null)
                {
                    onComplete();
                }
            });

        }

        #endregion

        #region UIEventListener
        private void HandleBackButtonClickedEvent(GameObject go)
        {
            // Cancels the timer first, so that a manual back press followed by the timer does not
            // navigate back twice.
            if (this.navigateBackCoroutine != null)
            {
                navigateBackCoroutine.KillCoroutine();
                navigateBackCoroutine = null;
            }
            MonoBehaviourSingleton<MenuManager>.Instance.NavigateBack();
        }
        #endregion

        /// <summary>
        /// true means the video finished, so the UI switches and coins are credited; false only
        /// changes the message. Each call with true credits the coins again.
        /// </summary>
        public void UpdateMenu(bool success)
        {
            if (success)
            {
                DisplayThankYouMessage();
                RewardCoins();
            }
            else
            {
                DisplayNoVideoMessage();
            }
        }

        private void RewardCoins()
        {
            // Read once, so that the credited amount and the event payload are the same number.
            var numCoins = GameSettings.RewardedVideoCoins;
            LocalPlayer.AddCredits(numCoins, MoneyType.Coin, PlayerDataUpdateReasons.RewardAds, "Video Reward");

            var eventSystem = elbeRo.Singleton.AbstractSingleton<EventSystem>.Instance;
            // Listeners receive the credited amount through the event's Coins field.
            eventSystem.SendEvent<WatchedVideoEvent>(ev => ev.Coins = numCoins);
        }

        /// <inheritdoc />
        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            // Routes the menu system's back request through the button's OnClick, so it passes
            // through HandleBackButtonClickedEvent and cancels any pending timer.
            backButton.SendMessage("OnClick");
        }

    }
}
