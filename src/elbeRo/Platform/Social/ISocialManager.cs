/*
 * Social platform service: once initialized with the achievements manager and settings, it
 * authenticates the user, reports achievement progress and scores, and opens the platform's
 * default achievement, leaderboard and challenge screens. Results come back through callbacks and
 * the four events, and the service is disposable.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using elbeRo.Platform.Social.Achievements;

namespace elbeRo.Platform.Social
{
    public interface ISocialManager : IDisposable
    {
        event Action OnAuthenticated;
        event Action OnAuthenticationFailed;
        event Action OnAchievementsLoaded;
        event Action<string> OnAchievementReported;

        bool IsUserAuthenticated { get; }
        bool ShowDefaultAchievementPopup { get; }
        bool HasDefaultAchievementsBanner { get; }
        /// <summary>
        /// Fully qualified because both imported namespaces define an IAchievement; this one is
        /// Unity's.
        /// </summary>
        UnityEngine.SocialPlatforms.IAchievement[] Achievements { get; }

        void Initialize(IAchievementsManager manager, SocialSettings settings, Action<bool> onSuccess);
        void Authenticate(Action<bool> onSuccess);

        void ResetAchievements();

        bool IsAchievementCompleted(string achievementId);

        void ReportAchievementProgress(string achievementId, float progressCompleted, bool notify, 
            Action<bool, string, float, bool> onReported);

        void ReportScore(long score, string leaderboardID, Action<bool> onSuccess = null);

        /// <summary>
        /// Returns Unity's achievement type, not the elbeRo one kept by IAchievementsManager.
        /// </summary>
        UnityEngine.SocialPlatforms.IAchievement GetAchievement(string achievementId);

        void ShowDefaultAchievementUI();
        void ShowDefaultLeaderboardUI();
        void ShowDefaultChallengesUI();
    }
}
