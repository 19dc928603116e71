// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): there is no
// game service here, so sign-in is refused; achievement progress and scores reported are kept by
// the stand-in (and answered as not sent, the user not being signed in).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }

            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social stand-in: sign-in refused");
                if (callback != null) callback(false);
            }
        }

        private class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
            public bool completed { get { return percentCompleted >= 100d; } }
        }

        private static readonly ILocalUser s_LocalUser = new LocalUser();

        /// <summary>Achievement progress reported, by achievement id (stand-in's record).</summary>
        public static readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        /// <summary>Scores reported, in order, with their leaderboard id (stand-in's record).</summary>
        public static readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            var achievements = new List<IAchievement>();
            foreach (var pair in ReportedProgress) achievements.Add(new Achievement { id = pair.Key, percentCompleted = pair.Value });
            if (callback != null) callback(achievements.ToArray());
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            if (callback != null) callback(localUser.authenticated);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores.Add(new KeyValuePair<string, long>(board, score));
            if (callback != null) callback(localUser.authenticated);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social stand-in: achievements UI (no game service)");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social stand-in: leaderboard UI (no game service)");
        }

        /// <summary>Forgets what was reported (between tests).</summary>
        public static void Reset()
        {
            ReportedProgress.Clear();
            ReportedScores.Clear();
        }
    }
}
