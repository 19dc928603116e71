/*
 * Pause menu shown over a running level. OnShowMenu pauses the game when this menu is the one
 * shown and greys out Retry when the level cannot be retried. Continue navigates back and unpauses
 * only when the navigation finishes. Options opens the options menu over this one behind a camera
 * fade. Main Menu and Retry both return floating score messages to the pool before cancelling or
 * restarting the level, and Main Menu also ends shop try-out mode.
 */
using elbeRo.Audio;
using elbeRo.Pooling;
using CYVATRA.Level;
using CYVATRA.PowerUp;
using CYVATRA.Shop;
using CYVATRA.UI.Score;
using UnityEngine;
using elbeRo.UI.Window;

namespace CYVATRA.UI.Menu
{
    public sealed class UIPauseMenu : UIMDSMenu
    {
        #region Editor

        [SerializeField]
        [Header("Buttons")]
        GameObject continueButton;

        [SerializeField]
        GameObject optionsButton;

        [SerializeField]
        GameObject mainMenuButton;

        [SerializeField]
        GameObject retryButton;

		[SerializeField]
		VeediCYVATRA veediButton;
		
		#endregion

        #region Methods

        protected override void Awake()
        {
            base.Awake();

            if (continueButton)
                UIEventListener.Get(continueButton).onClick = HandleContinueButtonClickEvent;
            if (optionsButton)
                UIEventListener.Get(optionsButton).onClick = HandleOptionsButtonClickEvent;
            if (mainMenuButton)
                UIEventListener.Get(mainMenuButton).onClick = HandleMainMenuButtonClickEvent;
            if (retryButton)
                UIEventListener.Get(retryButton).onClick = HandlRetryButtonClickEvent;
		}

		public void OnShowMenu(elbeRo.UI.Window.Menu m)
        {
            // A call for any other menu leaves the pause state alone and only refreshes the retry
            // button.
            if (m == this)
                CYVATRAGame.Paused = true;

            if (retryButton)
            {
                bool active = LevelManager.CurrentLevelController.CanRetryLevel;
                // Saturation 0 only greys the button; it stays clickable, and the retry handler
                // checks CanRetryLevel again.
                retryButton.SetSaturation(active ? 1f : 0f);
            }
        }

        void HandleContinueButtonClickEvent(GameObject go)
        {
            MenuManager.Instance.NavigateBack(() =>
            {
                CYVATRAGame.Paused = false;
            });
        }

        void HandleOptionsButtonClickEvent(GameObject go)
        {
            CameraFade.FadeIn(() => {
                // Passing None rather than Deactivate leaves the pause menu in place beneath the
                // options menu.
                MenuManager.Instance.ActivateMenu("OptionsMenu", null, MenuDeactivationType.None);
                CameraFade.FadeOut();
            });            
        }

        void HandleMainMenuButtonClickEvent(GameObject go)
        {
            // Score messages still on screen are returned to the pool before the level is left.
            var pinFireworks = FindObjectsOfType<ScoreMessageCYVATRA>();
            foreach (var pin in pinFireworks)
            {
                GameObjectPool.ReturnToPool(pin.gameObject);
            }

            ShopManager.ExitTryOutMode();
            LevelManager.CancelLevel();

            // The game is unpaused only after the try-out mode is ended and the level is
            // cancelled.
            CYVATRAGame.Paused = false;
        }

        void HandlRetryButtonClickEvent(GameObject go)
        {
            bool canRetry = LevelManager.CurrentLevelController.CanRetryLevel;
            if (canRetry)
            {
                var pinFireworks = FindObjectsOfType<ScoreMessageCYVATRA>();
                foreach (var pin in pinFireworks)
                {
                    GameObjectPool.ReturnToPool(pin.gameObject);
                }
                PowerUpManager.Instance.DisableAllTemporarilyActivePowerUps();
                // Temporary power-ups are turned off before the restart, so they do not carry into
                // the new run.
                LevelManager.RestartLevel();
            }
        }
        #endregion

		protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
		{
            continueButton.SendMessage("OnClick");
		}
    }
}
