/*
 * Shows one of the player's own saved levels in a list, in one of two modes chosen by
 * level.Submitted. An unsubmitted level shows a numbered unshared title, its creation time, the
 * edit label and a delete button, and a click opens it in the editor scene. A submitted level
 * shows its id, likes, the play label and a send-to-friend button that receives the level id, and
 * a click plays it after a version check. UpdateValues and UpdateData both refresh through
 * Initialize, which calls UpdateLabels.
 */
using elbeRo.Platform;
using System;
using System.Collections.Generic;
using CYVATRA.Level;
using elbeRo.Extensions;
using elbeRo.Singleton;
using elbeRo.Audio;
using elbeRo.UI.Window;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.LevelEditor.Tricks;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Localization;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    /// <summary>
    /// Represents the stored local levels.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/User Level Button")]
    public sealed class UserLevelButton : AbstractLevelButton
    {
        #region Editor Fields
        /// <summary>
        /// Optional; Initialize passes it the level id and shows it only for submitted levels.
        /// </summary>
        [SerializeField]
        private SendToFriendButton sendToFriend;
        #endregion

        #region Public Methods
        public override void UpdateLabels()
        {
            base.UpdateLabels();
            if (labelTitle != null)
            {
                if(level.Submitted)
                    labelTitle.text = level.Id;
                else
                {
                    // Unsubmitted titles come from the localized Unshared text with {index}
                    // replaced by the list index, so index 3 yields that text with 3 in place of
                    // the token.
                    string text = Localizer.Get("LevelEditor.Unshared");
                    var replacements = new Dictionary<string, string>();
                    replacements.Add("{index}", index.ToString());
                    labelTitle.text = text.Substitute(replacements);
                }
            }
            if(likesLabel != null)
            {
                // Likes are only shown for submitted levels; the likes label and icon are hidden
                // for unsubmitted ones.
                NGUITools.SetActive(likesLabel.gameObject, level.Submitted);
                NGUITools.SetActive(likesImage, level.Submitted);
                if(level.Submitted)
                    likesLabel.text = "" + level.Likes;
            }
            if (labelGreenTextOverlay != null)
            {
                NGUITools.SetActive(labelGreenTextOverlay.gameObject, !level.Submitted);
                NGUITools.SetActive(greenBackground, !level.Submitted);
                if(!level.Submitted)
                {
                    // Created holds a DateTime in its binary form; it is decoded with FromBinary
                    // and shown to the minute in year-month-day order.
                    DateTime time = DateTime.FromBinary(level.Created);
                    labelGreenTextOverlay.text = time.ToString("yyyy-MM-dd HH:mm");
                }
            }
            if(editLabel != null)
            {
                NGUITools.SetActive(editLabel.gameObject, !level.Submitted);
            }
            if(playLabel != null)
            {
                NGUITools.SetActive(playLabel.gameObject, level.Submitted);
            }
        }
        public override void UpdateValues(SaveData l, int i)
        {
            base.UpdateValues(l, i);
            level = l;
            index = i;
            Initialize();
        }

        public override void UpdateData()
        {
            base.UpdateData();
            Initialize();
        }

        public override void OnClick()
        {
            base.OnClick();

            // An unsubmitted level opens in the editor: music is ducked, the loading screen shown,
            // and the LevelEditor scene loaded with OnLoadComplete as the completion step.
            if(!level.Submitted)
            {
                AutoCreatedMonoBehaviourSingleton<AudioManager>.Instance.DuckCategory(AudioManager.musicCategoryId, Settings.AudioDuckingCurve);
                MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LoadingScreen", delegate
                {
                    elbeRo.Utilities.SceneUtility.LoadScene("LevelEditor", delegate(string sceneName)
                    {
                        this.OnLoadComplete();
                    }, 1);
                }, MenuDeactivationType.Deactivate);
            }
            else
            {
                int version = Settings.Version;
                // Submitted levels are played, not edited; a level whose parsed version exceeds
                // Settings.Version is refused with the update dialogue.
                int levelVersion = int.Parse(level.Version);
                if(version < levelVersion)
                {
                    MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show("LevelEditor.UpdateVersion", "OK", null, false);
                    return;
                }

                Utilities.IsTestMode = false;
                Utilities.LoadLevel(Utilities.CustomLevel, level);
                LevelManager.StartLevel(Utilities.CustomLevel);
            }
        }
        #endregion

        #region Protected Methods
        protected override void Initialize()
        {
            base.Initialize();

            if (GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = true;
            }
            
            // Update Labels
            this.UpdateLabels();

            // Update Image
            SerializedSprite image = null;
            TrickData trick = Settings.GetTrickItemByID(level.MostUsedTrickId);
            if (trick != null)
            {
                image = trick.Image;
            }
            if (this.image && image != null)
            {
                this.image.ApplySerializedSprite(image);
            }
            // Only unsubmitted levels get a delete button in this list.
            if(deleteButton != null)
            {
                NGUITools.SetActive(deleteButton, !level.Submitted);
            }

            if(sendToFriend != null)
            {
                sendToFriend.LevelId = level.Id;
                NGUITools.SetActive(sendToFriend.gameObject, level.Submitted);
            }
        }
        #endregion
    }
}
