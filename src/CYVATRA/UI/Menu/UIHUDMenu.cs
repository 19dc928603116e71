/*
 * Runs the HUD's pause flow. A pause click is ignored while movie bars are showing. Outside level
 * 1 it calls the dolphin's ToggleAllTweens(false); it then fades the camera in, activates
 * PauseMenu inside the fade callback and fades out again. Resuming the app from the background and
 * menu back navigation both trigger the same pause button click. The game-paused handler calls
 * ToggleAllTweens(true).
 */
using System;

using elbeRo.EventSystems.Events;
using elbeRo.General;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.UI.Window;

using CYVATRA.Events;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;

using SpilGames.Unity.Helpers.PlayerData;

using UnityEngine;

using UIMDSMenu = CYVATRA.UI.Menu.UIMDSMenu;

namespace CYVATRA.UI.Menu
{
    /// <summary>
    /// UI Component that controls the in-game HUD menu.
    /// </summary>
    public sealed class UIHUDMenu : AbstractHUDMenu
    {
        #region Unity Inspector Variables

        [SerializeField]
        [HeaderAttribute("Buttons")]
        private GameObject pauseButton;
        [SerializeField]
        private VeediCYVATRA veediButton;
        #endregion

        #region Member Variables

        private bool blinkingStarted;
        #endregion

        #region Unity Methods


        /// <inheritdoc />
        protected override void Awake()
        {
            base.Awake();

            if (pauseButton)
            {
                // NGUI's listener calls this handler, and TryActivatePauseMenu and
                // HandleNavigateBack trigger it with SendMessage("OnClick").
                UIEventListener.Get(pauseButton).onClick = this.HandlePauseButtonClickEvent;
            }
        }

        /// <inheritdoc />
        protected override void OnEnable()
        {
            base.OnEnable();
        }

        private void TryActivatePauseMenu()
        {
            var menu = MonoBehaviourSingleton<MenuManager>.Instance.GetMenu("PauseMenu");
            // Skipped when PauseMenu is already active or pending, so resuming does not open it a
            // second time.
            if (!menu.IsActiveOrPending)
            {
                pauseButton.SendMessage("OnClick");
            }
        }

        /// <summary>
        /// Unity calls this with false when the app resumes, so returning to the game opens the
        /// pause menu.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                TryActivatePauseMenu();
            }
        }
        #endregion

        #region Member Methods

        public void ClearBlink()
        {
        }

        private void LateUpdate()
        {
        }

        private void HandlePauseButtonClickEvent(GameObject go)
        {
            if (MovieBars.AreVisible)
            {
                return;
            }
            var currentLevel = LevelManager.CurrentLevelController.Level.LevelId;
            // In level 1 the dolphin's tweens are left untouched.
            if (currentLevel != 1)
            {
                MonoBehaviourSingleton<Dolphin>.Instance.ToggleAllTweens(false);
            }
            // PauseMenu is activated only once FadeIn has completed, and FadeOut follows
            // immediately.
            CameraFade.FadeIn(() =>
            {
                MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("PauseMenu");
                CameraFade.FadeOut();
            });
        }

        // Event handler
        /// <inheritdoc />
        protected override void HandleGamePaused(GamePauseEvent e)
        {
            // Counterpart to the ToggleAllTweens(false) call in the click handler.
            MonoBehaviourSingleton<Dolphin>.Instance.ToggleAllTweens(true);
        }

        /// <inheritdoc />
        protected override void HandleNavigateBack(elbeRo.UI.Window.Menu previousMenu)
        {
            // Back navigation takes the same click path, including the movie-bar check.
            pauseButton.SendMessage("OnClick");
        }

        private static Action ces;
        #endregion
    }
}
