/*
 * Game Center backend. Initialize applies the popup setting through
 * EnableDefaultAchievementsBanner, then signs in, or marks the state authenticated if the user
 * already is. The reporting, score, UI and dispose overrides only call the shared base
 * implementation.
 */
using System;
using elbeRo.General;
using elbeRo.Platform.Social.Achievements;
using UnityEngine;

namespace elbeRo.Platform.Social
{
    public class GameCenterAchievements : AbstractSocialPlatformManager
    {
        private Delegate playerDelegates;

        #region Properties

        public override bool HasDefaultAchievementsBanner
        {
            // True when ELBEROTools reports an iOS version of 5 or higher.
            get { return ELBEROTools.iOSVersion >= 5; }
        }

        public override bool IsUserAuthenticated
        {
            get
            {
                return base.IsUserAuthenticated;
            }
        }

        #endregion Properties

        public override void Initialize(IAchievementsManager manager, SocialSettings settings, Action<bool> onSuccess)
        {
            Initialize(manager, settings);

            // Runs before sign-in. The override below has an empty body.
            EnableDefaultAchievementsBanner(settings.showDefaultAchievementsPopup);

            if (!IsUserAuthenticated)
            {
                Authenticate(onSuccess);
            }
            else
            {
                authenticationState = State.Authenticated;
            }
        }

        public override void ResetAchievements()
        {
        }

        protected override void EnableDefaultAchievementsBanner(bool enable)
        {
        }

        /// <summary>
        /// Passes the report id, progress, notify flag and callback to the base unchanged.
        /// </summary>
        public override void ReportAchievementProgress(string achievementId, float progressCompleted, bool notify, Action<bool, string, float, bool> onReported)
        {
            base.ReportAchievementProgress(achievementId, progressCompleted, notify, onReported);
        }

        public override void ReportScore(long score, string leaderboardID, Action<bool> onReported = null)
        {
            base.ReportScore(score, leaderboardID, onReported);
        }

        public override void ShowDefaultAchievementUI()
        {
            base.ShowDefaultAchievementUI();
        }

        public override void ShowDefaultLeaderboardUI()
        {
            base.ShowDefaultLeaderboardUI();
        }

        public override void ShowDefaultChallengesUI()
        {
            base.ShowDefaultChallengesUI();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
