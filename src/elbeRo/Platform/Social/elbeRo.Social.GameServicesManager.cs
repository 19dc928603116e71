/*
 * Backend tied to GameServicesSettings. Initialize casts the settings, copies the popup flag, and
 * signs in unless the user already is. Score reports made while signed in are stored per
 * leaderboard id with their callbacks, while a signed-out report gets false at once. The
 * achievement dictionaries and the callback struct hold per-achievement report parameters.
 */
using elbeRo.General;
using elbeRo.Platform.Social.Achievements;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Platform.Social
{
    public class GameServicesManager : AbstractSocialPlatformManager, IDisposable
    {
#pragma warning disable 0414
        private GameServicesSettings currentSettings;

        private elbeRo.General.Coroutine authenticationCoroutine;

        /// <summary>
        /// Holds one callback per leaderboard id. A later report for the same id replaces the
        /// earlier entry.
        /// </summary>
        private Dictionary<string, Action<bool>> pendingScoreReports = new Dictionary<string, Action<bool>>();

        /// <summary>
        /// Keyed by achievement id, holding the parameters of unlock reports here and of increment
        /// reports in the next dictionary.
        /// </summary>
        private Dictionary<string, AchievementReportCallback> pendingAchievementUnlockReports = new Dictionary<string, AchievementReportCallback>();
        private Dictionary<string, AchievementReportCallback> pendingAchievementIncrementReports = new Dictionary<string, AchievementReportCallback>();

        #region Properties

        public override bool IsUserAuthenticated
        {
            get
            {
                return base.IsUserAuthenticated;
            }
        }

        public override bool HasDefaultAchievementsBanner
        {
            get { return true; }
        }

        #endregion Properties

        public override void Initialize(IAchievementsManager manager, SocialSettings settings, Action<bool> onSuccess)
        {
            Initialize(manager, settings);
            // A SocialSettings that is not a GameServicesSettings throws InvalidCastException
            // here.
            currentSettings = (GameServicesSettings)settings;
            ShowDefaultAchievementPopup = currentSettings.showDefaultAchievementsPopup;
            if (!IsUserAuthenticated)
            {
                Authenticate(onSuccess);
            }
            else
            {
                authenticationState = State.Authenticated;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override void ShowDefaultAchievementUI()
        {
        }

        public override void ShowDefaultLeaderboardUI()
        {
        }

        public override void ReportScore(long score, string leaderboardID, Action<bool> onSuccess = null)
        {
            if (IsUserAuthenticated)
            {
                pendingScoreReports[leaderboardID] = onSuccess;
            }
            else
            {
                if (onSuccess != null)
                {
                    onSuccess(false);
                }
            }
        }

        public override void ReportAchievementProgress(string achievementId, float progressCompleted, bool notify, Action<bool, string, float, bool> onReported)
        {
            return;
        }

        public override void ResetAchievements()
        {
            base.ResetAchievements();
        }

        /// <summary>
        /// Value type, so entries read from the dictionaries are copies. Changes must be written
        /// back to take effect.
        /// </summary>
        private struct AchievementReportCallback
        {
            #region Public properties

            public bool Notify { get; set; }

            public string AchievementId { get; set; }

            public float Progress { get; set; }

            /// <summary>
            /// Receives success, achievement id, progress and the notify flag, the same shape as
            /// the manager's report callback.
            /// </summary>
            public Action<bool, string, float, bool> OnCompleted { get; set; }

            #endregion Public properties
        }
    }
}
