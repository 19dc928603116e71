/*
 * Keeps a rewarded video count per AdLocation in cloud save and resets it when the stored start
 * date is not today. ActivateFor selects the location and derives its storage keys and daily
 * limit. The other methods act on whichever location was activated last, so ActivateFor must run
 * first.
 */
namespace CYVATRA.Ads
{
    using CYVATRA.GameLogic;
    using System;
    using UnityEngine;

    public static class RewardVideoData
    {
        private static string videoCountKey = string.Empty;
        private static string videoCountStartDateKey = string.Empty;
        private static int videoDailyLimit = 0;
        private static AdLocation adLocation = AdLocation.None;
        /// <summary>
        /// Caches the stored start date; ActivateFor and ResetDailyLimit clear it so the next check
        /// reloads it from storage.
        /// </summary>
        private static string savedDate = string.Empty;

        public static void ActivateFor(AdLocation location)
        {
            savedDate = string.Empty;
            adLocation = location;
            // The enum name forms the key, for example General gives
            // "Ads.RewardedVideo.General.Count".
            videoCountKey = string.Format("Ads.RewardedVideo.{0}.Count", location);
            videoCountStartDateKey = string.Format("Ads.RewardedVideo.{0}.StartDate", location);
            videoDailyLimit = GameSettings.RewardedVideoLimits.Find(limit => limit.adLocation == adLocation).dailyLimit;
        }

        public static bool IsDailyLimitReached()
        {
            CheckDailyLimitDate();
            int count = CloudSave.GetInt(videoCountKey, (local, cloud) => cloud, 0);
            // A limit of zero or less means no limit; with a limit of 3, a count of 3 or more
            // returns true.
            return videoDailyLimit > 0 && count >= videoDailyLimit ? true : false;
        }

        public static bool IsDailyLimitReached(AdLocation location)
        {
            RewardVideoData.ActivateFor(location);
            return IsDailyLimitReached();
        }

        public static void IncreaseDailyCount()
        {
            // No date check runs here, so the count for a new day is reset only if a limit check
            // ran first.
            int count = CloudSave.GetInt(videoCountKey, (local, cloud) => cloud, 0);
            CloudSave.SetInt(videoCountKey, count + 1, Mathf.Max);
        }

        public static void ResetDailyLimit()
        {
            CloudSave.SetInt(videoCountKey, 0, (target, cloud) => target);
            CloudSave.SetString(videoCountStartDateKey, DateTime.Now.ToShortDateString());

            savedDate = string.Empty;
        }

        public static void CheckDailyLimitDate()
        {
            string date = DateTime.Now.ToShortDateString();
            if (savedDate == string.Empty)
            {
                savedDate = CloudSave.GetString(videoCountStartDateKey, "");
            }
            // A missing start date also differs from today and triggers a reset, which then stores
            // today's date.
            if (savedDate != date)
            {
                ResetDailyLimit();
            }
        }

        public static string GetDateForLocation(AdLocation adLocation)
        {
            RewardVideoData.ActivateFor(adLocation);

            return CloudSave.GetString(videoCountStartDateKey, "");
        }
    }
}
