/*
 * Runs the end screen of a custom level, letting the player rate it once or move on. OnEnable
 * reads the last loaded level and a per-level rated flag from player prefs, then shows either the
 * like buttons or the control buttons, never both. A like marks the level rated. If it passes a
 * check on current likes and trick count, it also increments the likes in the cloud storage
 * service and in the three local level caches. Proceeding, liking and disliking all go through
 * LeaveLevel, which shows the loading screen and returns to the MainMenu scene with the
 * LevelEditorNew menu.
 */
using System.Collections.Generic;
using elbeRo.Platform;
using elbeRo.Audio;
using CYVATRA.LevelEditor.CloudStorage;
using CYVATRA.Level;
using elbeRo.Singleton;
using CYVATRA.UI;
using CYVATRA.UI.Menu;
using elbeRo.UI.Transition;
using UnityEngine;
using elbeRo.UI.Window;
using CYVATRA.UI.Dialogues;

namespace CYVATRA.LevelEditor.UI
{
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Custom Level Complete")]
    public class CustomLevelComplete : AbstractLevelCompleteMenu
    {
        [SerializeField]
        private GameObject likeButton;
        #region Editor Fields
        [SerializeField]
        private GameObject dislikeButton;
        [SerializeField]
        private GameObject controlButtons;
        [SerializeField]
        private GameObject likeButtons;
        #endregion
        #region Private Fields
        /// <summary>
        /// The level being rated, taken from Utilities.LastLevelLoaded on each enable; the like
        /// handlers and UpdateLikes read it.
        /// </summary>
        private SaveData level;
        #endregion

        #region Protected Methods

        protected override void OnEnable()
        {
            base.OnEnable();
            if (likeButton)
            {
                // Handlers are assigned, not added, so repeated enables keep a single click
                // handler per button.
                UIEventListener.Get(likeButton).onClick = this.HandleLikeButtonClickedEvent;
            }
            if (dislikeButton)
            {
                UIEventListener.Get(dislikeButton).onClick = this.HandleDislikeButtonClickedEvent;
            }
            
            level = Utilities.LastLevelLoaded;
            // The rated flag is keyed by level id, so each level can be rated at most once on this
            // device, whichever button was pressed.
            bool rated = PlayerPrefsManager.GetBool("LevelEditor.Rated." + level.Id);
            bool levelByPlayer = Utilities.CustomLevel.IsOwnedByPlayer;

            // Don't rate your own levels!
            ShowLikeButtons(!rated && !levelByPlayer);
            // This is equivalent to rated || levelByPlayer, so the control buttons appear exactly
            // when the like buttons are hidden.
            ShowControlButtons(rated ? true : levelByPlayer);
        }
        private void OnDisable()
        {
            // Both groups are hidden on disable, so the next OnEnable starts from a known state
            // before choosing one.
            ShowLikeButtons(false);
            ShowControlButtons(false);
        }
        #endregion

        #region Event Handling
        protected override void HandleProceedButtonClickEvent(GameObject go)
        {
            LeaveLevel();
        }

        protected override void HandleRetryButtonClickedEvent(GameObject go)
        {
            // Overlays, movie bars and music are cleared before restarting. The restart happens
            // only while a level controller exists, and it uses the editor world's custom level.
            MonoBehaviourSingleton<CYVATRA.UI.Dialogues.UITrainerOverlay>.Instance.HideAll();
            MovieBars.Hide();
            if (MonoBehaviourSingleton<MusicSource>.Instance)
                MonoBehaviourSingleton<MusicSource>.Instance.FadeOut(1.0f);
            if (LevelManager.CurrentLevelController)
            {
                LevelManager.StartLevel(Utilities.LevelEditorWorld.CustomLevel);
            }
        }

        private void HandleLikeButtonClickedEvent(GameObject go)
        {
            PlayerPrefsManager.SetBool("LevelEditor.Rated." + level.Id, true);
            bool rated = false;
            // Likes are always counted for levels under 5 likes; from 5 on, the level also needs
            // more than 4 tricks across all tricksets. Example: 7 likes with tricksets of 2 and 2
            // tricks gives 4, so the rating is recorded but no like is sent.
            if(level.Likes < 5)
            {
                rated = true;
            }
            else
            {
                int trickCount = 0;
                for(int t = 0; t < level.Tricksets.Count; t++)
                {
                    trickCount += level.Tricksets[t].Count;
                }
                if (trickCount > 4)
                {
                    rated = true;
                }
            }
            if(rated)
            { 
                UpdateLikes(1);
                UpdateLikesInCaches(level.Id, 1);
            }
            // The player leaves whether or not the like was counted.
            LeaveLevel();
        }
        
        private void HandleDislikeButtonClickedEvent(GameObject go)
        {
            // A dislike only sets the rated flag; no counter changes locally or remotely.
            PlayerPrefsManager.SetBool("LevelEditor.Rated." + level.Id, true);
            LeaveLevel();
        }
        #endregion

        private void LeaveLevel()
        {
            AutoCreatedMonoBehaviourSingleton<AudioManager>.Instance.DuckCategory(AudioManager.sfxCategoryId, 1);
            AutoCreatedMonoBehaviourSingleton<AudioManager>.Instance.DuckCategory(AudioManager.musicCategoryId, 1);
            // The loading screen is activated without deactivating the current menu. Its callback
            // then deactivates that menu immediately, loads MainMenu and opens LevelEditorNew once
            // the scene is loaded.
            string nextMenu = "LevelEditorNew";
            Menu lastMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;
            MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LoadingScreen", delegate {
                MonoBehaviourSingleton<MenuManager>.Instance.DeactivateMenuImmediately(lastMenu);
                lastMenu = MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu;
                elbeRo.Utilities.SceneUtility.LoadScene("MainMenu", delegate (string sceneName)
                {
                    MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu(nextMenu,null,MenuDeactivationType.Deactivate);
                }, 1);
            },MenuDeactivationType.None);
        }
        private void ShowLikeButtons(bool show)
        {
            if(likeButtons)
            {
                NGUITools.SetActive(likeButtons, show);
            }
        }
        private void ShowControlButtons(bool show)
        {
            if (controlButtons)
            {
                NGUITools.SetActive(controlButtons, show);
                if (show)
                {
                    // Only the first PositionTransition found in the children is tweened in, and
                    // only when showing.
                    PositionTransition transition = controlButtons.GetComponentInChildren<PositionTransition>();
                    if (transition)
                        transition.TweenIn();
                }
            }
        }

        /// <summary>
        /// Updates the likes.
        /// </summary>
        /// <param name="amount">Amount.</param>
        private void UpdateLikes(int amount)
        {
            if (level != null)
            {
                // A negative amount is dropped when likes are already zero or less, so no
                // decrement is sent for a level without likes.
                if (level.Likes <= 0 && amount < 0)
                    return;

                var data = new Dictionary<string, int>();
                
                // The remote level is addressed by AlternativeId, while the local caches are
                // matched by Id.
                data["likes"] = amount;

                // Set the service to use.
                ILevelEditorCloudStorage service = Settings.GetCloudServiceImplementation();
                // Get the level & update the likes amount
                service.IncrementValuesById(level.AlternativeId, data);
            }
        }

        /// <summary>
        /// Updates the likes in caches.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="amount">Amount.</param>
        private void UpdateLikesInCaches(string id, int amount)
        {
            // The same level can appear in the user, latest and top rated caches, so each is
            // patched to keep the shown likes in step with the increment just sent.
            UpdateLikesInCache(LevelType.User, id, amount);
            UpdateLikesInCache(LevelType.Latest, id, amount);
            UpdateLikesInCache(LevelType.TopRated, id, amount);
        }

        /// <summary>
        /// Updates the likes in cache.
        /// </summary>
        /// <param name="cacheKey">Cache key.</param>
        /// <param name="id">Identifier.</param>
        /// <param name="amount">Amount.</param>
        private void UpdateLikesInCache(LevelType cacheKey, string id, int amount)
        {
            // A missing cache is skipped. Otherwise every entry with a matching Id gets the
            // amount, and the array is written back with Set even when nothing matched.
            SaveData[] cache = Utilities.LevelCache.Get(cacheKey);

            if (cache != null )
            {
                for (int i = 0; i < cache.Length; i++)
                {
                    if (cache[i].Id == id)
                    {
                        cache[i].Likes += amount;
                    }
                }
                Utilities.LevelCache.Set(cacheKey, cache);
            }
        }
    }
}
