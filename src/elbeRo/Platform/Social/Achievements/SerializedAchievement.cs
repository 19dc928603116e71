/*
 * ScriptableObject asset describing one achievement. Its progress and pending flag live in player
 * prefs under keys built from the inspector id, so they persist across sessions outside the asset.
 * The achievements manager writes them when reporting and when backend data arrives.
 */
#region Namespace

using elbeRo.General;
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

#endregion Namespace

namespace elbeRo.Platform.Social.Achievements
{
    public class SerializedAchievement : ScriptableObject, IAchievement
    {
        #region Inspector variables

        [SerializeField]
        private string id;

        [SerializeField]
        private string title;

        [SerializeField]
        private string description;

        [SerializeField]
        protected string gameServicesId;

        [SerializeField]
        private bool localize = true;

        #endregion Inspector variables

        #region Properties

        public string Title
        {
            get { return this.title; }
        }

        public string Description
        {
            get
            {
                return description;
            }
        }

        public bool Localize
        {
            get { return localize; }
        }

        #endregion Properties

        #region IAchievement implementation

        /// <summary>
        /// Set while a failed report waits to be replayed. The key depends only on id, so two
        /// assets with the same id share this state.
        /// </summary>
        public bool IsReportPending
        {
            get
            {
                return PlayerPrefsManager.GetBool("AchievementReported" + id);
            }

            set
            {
                PlayerPrefsManager.SetBool("AchievementReported" + id, value);
            }
        }

        public virtual float Progress
        {
            get
            {
                return PlayerPrefsManager.GetFloat("AchievementProgress" + id);
            }

            set
            {
                PlayerPrefsManager.SetFloat("AchievementProgress" + id, value);
            }
        }

        public string AchievementsId
        {
            get { return id; }
        }

        /// <summary>
        /// The id sent to the backend, as opposed to AchievementsId, the public id used inside the
        /// game.
        /// </summary>
        public string AchievementsReportId
        {
            get
            {
                return gameServicesId;
            }
        }

        public void Reset()
        {
            // Deletes the keys directly through PlayerPrefs rather than through
            // PlayerPrefsManager.
            PlayerPrefs.DeleteKey("AchievementProgress" + id);
            PlayerPrefs.DeleteKey("AchievementReported" + id);
            PlayerPrefs.DeleteKey("Achievement" + id);
        }

        #endregion IAchievement implementation
    }
}
