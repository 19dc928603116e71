/*
 * Shows a shared level in a list: its id, its likes, whether this device created it, and the stars
 * the player earned on it, read from a prefs cache. UpdateValues and UpdateData both end in
 * Initialize, which re-enables the collider, calls UpdateLabels and sets the image from the
 * level's most used trick. OnClick refuses levels made with a newer game version; otherwise it
 * loads the level into Utilities.CustomLevel and starts it outside test mode. StartSparkles
 * toggles an optional particle effect.
 */
using System.Collections.Generic;
using elbeRo.Platform;
using CYVATRA.Level;
using elbeRo.Legacy.NGUIExtensions.Base;
using CYVATRA.LevelEditor.Tricks;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.LevelEditor.UI.Dialogues;
using elbeRo.Audio;
using UnityEngine;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    /// <summary>
    /// Represents the latest level.
    /// </summary>
    [AddComponentMenu("CYVATRA/LevelEditor/UI/Buttons/Latest Level Button")]
    public sealed class LatestLevelButton : AbstractLevelButton
    {
        #region Editor Fields

        /// <summary>
        /// One object per star slot. All are shown together once the player has earned at least one
        /// star, and each is coloured or grey by its index.
        /// </summary>
        [SerializeField]
        private List<GameObject> stars;
        [SerializeField]
        private ParticleSystem sparkles;

        #endregion

        #region Public Methods
        public override void UpdateLabels()
        {
            base.UpdateLabels();
            if (labelTitle != null)
            {
                labelTitle.text = level.Id + "";
            }
            if(likesLabel != null)
            {
                likesLabel.text = "" + level.Likes;
            }
            // Ownership is decided by comparing this device's unique identifier with the level's
            // Creator, so the green overlay and background mark levels made on this device.
            bool isMine = SystemInfo.deviceUniqueIdentifier == level.Creator;
            if (labelGreenTextOverlay != null)
            {
                NGUITools.SetActive(labelGreenTextOverlay.gameObject, isMine);
            }

            if (greenBackground != null)
            {
                NGUITools.SetActive(greenBackground, isMine);
            }
            // The edit label is always hidden here, since this button only plays levels.
            if(editLabel != null)
            {
                NGUITools.SetActive(editLabel.gameObject, false);
            }

            // Cached list of level id and star count pairs. When the id is absent, List.Find
            // returns a default pair whose Value is 0, which falls through to the play label.
            var levelStars = PlayerPrefsManager.GetObject<List<KeyValuePair<string, int>>>("LevelEditor.Cache.LevelStars", new List<KeyValuePair<string,int>>());
            int starsNumber = 0;
            KeyValuePair<string, int> foundLevelStars = new KeyValuePair<string, int>();
            foundLevelStars = levelStars.Find(t => t.Key == level.Id);
            starsNumber = foundLevelStars.Value;

            bool showPlayLabel = true;
            bool showStars = false;
            if (starsNumber > 0)
            {
                showPlayLabel = false;
                showStars = true;
            }
            for(int star = 0; star < stars.Count; star++)
            {
                NGUITools.SetActive(stars[star], showStars);
                string starSprite = string.Empty;
                // Slots below starsNumber are coloured: with 2 stars and three slots, indices 0
                // and 1 get Star_Small_Color and index 2 gets star_small_grey.
                starSprite = starsNumber <= star ? "star_small_grey" : "Star_Small_Color";
                var starSpriteObject = stars[star].GetComponent<UISprite>();
                starSpriteObject.spriteName = starSprite;
            }
            if (playLabel != null)
            {
                NGUITools.SetActive(playLabel.gameObject, showPlayLabel);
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

            int version = Settings.Version;
            // level.Version is parsed as an integer; a level saved by a build newer than
            // Settings.Version shows the update dialogue and does not start.
            int levelVersion = int.Parse(level.Version);
            if(version < levelVersion)
            {
                MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show("LevelEditor.UpdateVersion", "OK", null, false);
                return;
            }

            // Test mode is switched off before loading, so the level is not run as a test.
            Utilities.IsTestMode = false;
            Utilities.LoadLevel(Utilities.CustomLevel, level);
            LevelManager.StartLevel(Utilities.CustomLevel);
        }

        public void StartSparkles(bool start)
        {
            if(sparkles)
            {
                if (start)
                {
                    sparkles.Play();
                }
                else
                {
                    sparkles.Stop();
                }
            }
        }
        #endregion

        #region Protected Methods
        protected override void Initialize()
        {
            base.Initialize();

            // The collider is re-enabled on each initialization so the entry can receive clicks.
            if (GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = true;
            }

            // Update Labels
            this.UpdateLabels();

            // Update Image
            SerializedSprite image = null;
            // If no trick matches the most used trick id, the image keeps whatever sprite it
            // already had.
            TrickData trick = Settings.GetTrickItemByID(level.MostUsedTrickId);
            if (trick != null)
            {
                image = trick.Image;
            }
            if (this.image && image != null)
            {
                this.image.ApplySerializedSprite(image);
            }
        }
        #endregion
    }
}
