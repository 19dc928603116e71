/*
 * Gates the creation of a new level. OnEnable decides whether the button should advertise a
 * rewarded video. OnClick first checks a creation limit for a time window, read from player prefs,
 * and then applies the same ad decision. The very first click never plays an ad and clears the
 * first-time flag, so later clicks may require one. When creation goes ahead, LoadLevelEditor
 * shows the loading screen and loads the LevelEditor scene, and OnLoadComplete then opens the
 * editor menu with no current level. EnableLevelCreation sets the canCreate flag that OnClick
 * checks first, and greys the button out.
 */
using elbeRo.General;
using CYVATRA.UI.Menu;
using System.Collections.Generic;
using elbeRo.Platform;
using CYVATRA.Level;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.LevelEditor.UI.Dialogues;
using System;
using CYVATRA.Ads;
using elbeRo.Audio;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    /// <summary>
    /// This component is actually a Trigger handling the level creation.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/Create Level Button")]
    public sealed class CreateLevelButton : CachedMonoBehaviour
    {
        #region Editor Fields
        [SerializeField]
        private UILabel labelMaxAmountReached;
        [SerializeField]
        private UISprite spriteWatchVideo;
        [SerializeField]
        private UILabel labelWatchToCreate;
        /// <summary>
        /// Length of the limit window in hours: OnClick refuses when the stored count has reached
        /// levelsPerTime and the stored earliest time is at most this many hours ago.
        /// </summary>
        [SerializeField]
        private float timeInHours = 1;
        [SerializeField]
        private int levelsPerTime = 5;
        #endregion

        #region Fields
        /// <summary>
        /// Set only by EnableLevelCreation; while false, OnClick returns before any limit check or
        /// ad.
        /// </summary>
        private bool canCreate = true;
        #endregion

        #region Protected Methods

        // Called by NGUI
        protected override void OnEnable()
        {
            base.OnEnable();
            // The first-time flag defaults to true, so before the first click the label offers
            // plain creation, which matches OnClick skipping the ad on that click.
            bool triggerAds = PlayerPrefsManager.GetBool("LevelEditor.Create.FirstTime", true);
            // These are the same conditions OnClick uses for its ad branch, so the label and video
            // icon follow the same decision.
            bool showVideo = Settings.UseAdForLevelCreation && !AdsManager.AllAdsDisabled && AdsManager.HasRewardedVideo() && !triggerAds;
            if (labelWatchToCreate != null)
            {
                labelWatchToCreate.text = showVideo ? Localizer.Get("LevelEditor.Watch") : Localizer.Get("LevelEditor.Create");
            }
            if (spriteWatchVideo != null)
            {
                spriteWatchVideo.enabled = showVideo;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Checks if level can be created and if enough levels are available to be played.
        /// If not, the creator has to wait until proceeding
        /// </summary>
        public void OnClick()
        {
            if (!canCreate)
                return;

            var currentLevelCount = PlayerPrefsManager.GetInt("LevelEditor.Create.AmountWithinTime", 0);
            DateTime earliestTime;
            // With no stored time, the default is DateTime.MinValue written in the round-trip "O"
            // format, so the difference below spans centuries and the limit check cannot trigger.
            earliestTime = DateTime.Parse(PlayerPrefsManager.GetString("LevelEditor.Create.EarliestCreationTime",defaultValue: DateTime.MinValue.ToString("O")));

            var now = DateTime.Now;
            var diff = now - earliestTime;
            UnityEngine.Debug.Log("Difference: " + diff);
            UnityEngine.Debug.Log("Amount: " + currentLevelCount);


            // Example with the defaults: a stored time 30 minutes ago gives TotalHours 0.5, which
            // is at most 1, and a stored count of 5 reaches levelsPerTime, so the hour-limit
            // dialogue is shown and nothing loads.
            if (diff.TotalHours <= timeInHours && currentLevelCount >= levelsPerTime)
            {
                MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show("LevelEditor.HourLimit", "OK", null, false);
                return;
            }

            // The flag is read before it is cleared, so the click that clears it still takes the
            // no-ad branch.
            bool triggerAds = PlayerPrefsManager.GetBool("LevelEditor.Create.FirstTime", true);
            if (triggerAds)
            {
                PlayerPrefsManager.SetBool("LevelEditor.Create.FirstTime", false);
            }
            if(Settings.UseAdForLevelCreation && AdsManager.HasRewardedVideo() && !triggerAds && !AdsManager.AllAdsDisabled)
            {
                // The ad request runs inside the callback handed to the parental gate, and the
                // editor loads only when the rewarded video reports success; a false result leaves
                // the player where they are.
                MonoBehaviourSingleton<CYVATRA.UI.Dialogues.UIParentalGate>.Instance.ShowIOS("CreateLevelButton",false, null, null, delegate ()
                {
                    Action<bool> OnSuccessfulAd = (success) =>
                    {
                        if(success)
                        {
                            LoadLevelEditor();
                        }
                    };
                    Dictionary<string, object> dav = new Dictionary<string, object>();
                    dav.Add("location", "Create New Level");
                    AdsManager.ShowRewardedVideo(OnSuccessfulAd, AdLocation.General, false, dav);
                });
            }
            else
            {
                LoadLevelEditor();
            }
        }

        /// <summary>
        /// Enables or disables the level creation (depends on the available internet connection and maximum level count).
        /// </summary>
        /// <param name="enabled">If set to <c>true</c> enabled.</param>
        public void EnableLevelCreation(bool enabled)
        {
            // OnClick checks canCreate first. While creation is disabled, the maximum-reached
            // label replaces the video icon.
            canCreate = enabled;

            NGUITools.SetActive(labelMaxAmountReached.gameObject, !enabled);
            NGUITools.SetActive(spriteWatchVideo.gameObject, enabled);

            // Saturation
            UISaturation[] saturations = GetComponentsInChildren<UISaturation>();
            // Every UISaturation below this object gets 1 when enabled and 0 when disabled, so the
            // whole button turns grey while creation is off.
            for (int s = 0; s < saturations.Length; s++)
            {
                float saturation = enabled ? 1.0f : 0.0f;
                saturations[s].Saturation = saturation;
            }
        }

        #endregion

        #region Private Methods
        private void LoadLevelEditor()
        {
            // Music is ducked before the loading screen appears. The scene load starts from the
            // callback passed to ActivateMenu, and its completion handler calls OnLoadComplete.
            AutoCreatedMonoBehaviourSingleton<AudioManager>.Instance.DuckCategory(AudioManager.musicCategoryId, Settings.AudioDuckingCurve);
            MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LoadingScreen", delegate
            {
                elbeRo.Utilities.SceneUtility.LoadScene("LevelEditor", delegate (string sceneName)
                {
                    this.OnLoadComplete();
                }, 1);
            }, MenuDeactivationType.Deactivate);
        }

        private void OnLoadComplete()
        {
            // The editor level is cleared before the LevelEditor menu is activated, so the menu
            // opens without a previously set editor level.
            Utilities.CurrentEditorLevel = null;
            MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LevelEditor", null, MenuDeactivationType.Deactivate);
        }
        #endregion
    }
}
