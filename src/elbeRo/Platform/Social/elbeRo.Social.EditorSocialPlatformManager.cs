/*
 * Editor backend that needs no service. Sign-in goes through ProcessAuthentication(true),
 * achievement data is built from the manager's own entries and player prefs, and reports update
 * those in-memory entries synchronously. Score reports do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using elbeRo.Platform.Social.Achievements;
using System;

namespace elbeRo.Platform.Social
{
    public class EditorSocialPlatformManager : AbstractSocialPlatformManager
    {
        #region Properties

        public override bool IsUserAuthenticated
        {
            get
            {
                return authenticationState == State.Authenticated;
            }
        }

        public override bool HasDefaultAchievementsBanner
        {
            get { return false; }
        }

        #endregion Properties

        public override void Initialize(IAchievementsManager manager, SocialSettings settings, Action<bool> onSuccess)
        {
            Initialize(manager, settings);

            ShowDefaultAchievementPopup = settings.showDefaultAchievementsPopup;

            if (onSuccess != null)
            {
                // onSuccess(true) is called before ProcessAuthentication, so the callback runs
                // ahead of the authentication step.
                onSuccess(true);
            }

            ProcessAuthentication(true);
        }

        public override void ResetAchievements()
        {
            // Clears each local entry. The achievements manager then clears them again in its own
            // reset.
            var achievementsLength = Manager.Achievements.Length;
            for (int i = 0; i < achievementsLength; i++)
            {
                Manager.Achievements[i].Reset();
            }
        }

        /// <summary>
        /// Progress comes from the "AchievementProgress" plus id key, where SerializedAchievement
        /// keeps it, and each entry is stored under its report id.
        /// </summary>
        protected override void LoadAchievements()
        {
            List<EditorAchievement> achievements = new List<EditorAchievement>();

            var achievementsLength = Manager.Achievements.Length;
            for (int i = 0; i < achievementsLength; i++)
            {
                var achievement = Manager.Achievements[i];
                var progress = PlayerPrefs.GetFloat("AchievementProgress" + achievement.AchievementsId);
                achievements.Add(new EditorAchievement(achievement.AchievementsReportId, progress));
            }

            ProcessLoadedAchievements(achievements.ToArray());
        }

        public override void ReportAchievementProgress(string achievementReportId, float progressCompleted, bool notify, Action<bool, string, float, bool> onReported)
        {
            // An unknown report id gives false. Either way, the callback is called synchronously
            // with the same progress passed back.
            bool result = false;

            var achievement = GetAchievement(achievementReportId);
            if (achievement != null)
            {
                achievement.percentCompleted = progressCompleted;

                NotifyAchievementReported(achievementReportId);
                result = true;
            }

            if (onReported != null)
            {
                onReported(result, achievementReportId, progressCompleted, notify);
            }
        }

        /// <summary>
        /// Does nothing, and onSuccess is never called.
        /// </summary>
        public override void ReportScore(long score, string leaderboardID, Action<bool> onSuccess = null)
        {
        }
    }
}
