/*
 * Static front end for rewarded videos, the remove-ads flag and the cross-promotion menu. A
 * rewarded request first activates its AdLocation, which points RewardVideoData at that location's
 * count and daily limit. ShowSpilAds then checks that a video exists and that the limit is not
 * reached, plays the video through the ad service singleton and, on success, raises the daily
 * count before resetting the location to None. The active location is shared static state, so the
 * limit check, the count increase and ActivateLocation must all act on the same location in that
 * order.
 */
namespace CYVATRA.Ads
{
    using elbeRo.Extensions;
    using elbeRo.Platform;
    using elbeRo.UI.Window;
    using elbeRo.Singleton;
    using CYVATRA.GameLogic;
    using CYVATRA.LevelEditor.UI.Dialogues;
    using CYVATRA.UI.Menu;
    using CYVATRA.ThirdParty;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class AdsManager : AbstractSingleton<AdsManager>
    {
        /// <summary>
        /// Raised by the AllAdsDisabled setter only when GameSettings.EnableRemoveAds is on, and
        /// before the new value is stored.
        /// </summary>
        public static event Action OnDisableAdsChanged;

        public static AdLocation ActiveAdLocation
        {
            get { return AdsManager.activeAdLocation; }
            set { AdsManager.activeAdLocation = value; }
        }

        /// <summary>
        /// True only when GameSettings.EnableRemoveAds is on and the stored flag is set; the merge
        /// lambda treats the flag as set when either the local or the cloud copy is true. When the
        /// feature is off, the setter stores nothing and raises no event.
        /// </summary>
        public static bool AllAdsDisabled
        {
            get { return GameSettings.EnableRemoveAds && CloudSave.GetBool(AdsManager.adsDisabledKey, (local, cloud) => local || cloud, false); }
            set
            {
                if (GameSettings.EnableRemoveAds)
                {
                    if (OnDisableAdsChanged != null)
                    {
                        OnDisableAdsChanged();
                    }

                    CloudSave.SetBool(AdsManager.adsDisabledKey, value, (target, cloud) => target || cloud);
                }
            }
        }

        public static DateTime DisableAdsPatchDate
        {
            get
            {
                return new DateTime(2017, 04, 28);
            }
        }

        /// <summary>
        /// Set just before a video is requested and cleared in its completion callback, so it stays
        /// true until the ad service reports back.
        /// </summary>
        public static bool IsShowingAd { get; private set; }

        private static string adsDisabledKey = "Ads.Disabled";

        /// <summary>
        /// Mirrors the location last passed to ActivateLocation; IsDailyLimitReached(AdLocation)
        /// and GetRewardedVideoStartDate switch RewardVideoData's location without updating this
        /// field.
        /// </summary>
        private static AdLocation activeAdLocation;

        public static void ShowRewardedVideo(Action<bool> onComplete, AdLocation adLoc = AdLocation.General, bool showMessage = false,
            Dictionary<string, object> eventParams = null,
            bool withDailyLimit = true, Action onShowMessage = null)
        {
            // The location keys the daily count; PostVideoOperations counts the video there.
            AdsManager.ActivateLocation(adLoc);
            AdsManager.ShowSpilAds(onComplete, showMessage, eventParams, withDailyLimit, onShowMessage);
        }

        public static bool HasRewardedVideo()
        {
            return MonoBehaviourSingleton<SpilCYVATRA>.Instance && MonoBehaviourSingleton<SpilCYVATRA>.Instance.IsRewardedVideoAvailable;
        }

        /// <summary>
        /// Switches RewardVideoData to the given location as a side effect, so a later limit check
        /// or count increase without a new ActivateLocation call acts on this location.
        /// </summary>
        public static bool IsDailyLimitReached(AdLocation location)
        {
            return RewardVideoData.IsDailyLimitReached(location);
        }

        /// <summary>
        /// RewardVideoData is switched first, so its keys and limit match the field set next.
        /// </summary>
        public static void ActivateLocation(AdLocation location)
        {
            RewardVideoData.ActivateFor(location);
            AdsManager.activeAdLocation = location;
        }

        public static string GetRewardedVideoStartDate()
        {
            // Reads the General location's stored start date and leaves RewardVideoData pointed at
            // General.
            return RewardVideoData.GetDateForLocation(AdLocation.General);
        }

        private static void ShowSpilAds(Action<bool> onComplete, bool showMessage,
            Dictionary<string, object> eventParams = null,
            bool withDailyLimit = true, Action onShowMessage = null)
        {
            // Reports failure to onComplete, which may be null.
            WrapperFunction fail = () =>
            {
                if (onComplete != null)
                {
                    onComplete(false);
                }
            };

            // Without a video, or at the location's daily limit, nothing is played: the player is
            // told so when showMessage is set (onComplete then runs on OK), and nothing is counted.
            if (!AdsManager.HasRewardedVideo() || (withDailyLimit && RewardVideoData.IsDailyLimitReached()))
            {
                // Clearing the location here keeps a failed attempt from leaving a location active
                // for a later count increase.
                AdsManager.ActivateLocation(AdLocation.None);
                if (showMessage)
                {
                    // WrapCallbackFunction runs onShowMessage first and then the failure callback,
                    // so onComplete(false) arrives only after the player presses OK.
                    MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show("Ads.NoVideo", "OK", WrapCallbackFunction(onShowMessage, fail), false);
                }
                else
                {
                    fail();
                }
                return;
            }

            // The start event is tracked only when the caller supplies parameters.
            if (eventParams != null)
            {
                MonoBehaviourSingleton<SpilCYVATRA>.Instance.TrackEvent("rewardedVideoStarted", eventParams);
            }

            AdsManager.IsShowingAd = true;
            MonoBehaviourSingleton<SpilCYVATRA>.Instance.ShowRewardedVideo(success =>
            {
                AdsManager.IsShowingAd = false;
                // Only a watched video counts toward the daily limit.
                if (success)
                {
                    AdsManager.PostVideoOperations();
                }
                else
                {
                    AdsManager.ActivateLocation(AdLocation.None);
                }

                if (onComplete != null)
                {
                    onComplete(success);
                }
            });
        }

        private static void ShowSpilInterstitial(string location, Action<bool> onComplete)
        {
        }

        private delegate void WrapperFunction();

        /// <summary>
        /// Builds an action that runs an optional callback and then the required function; callback
        /// may be null, function must not be.
        /// </summary>
        private static Action WrapCallbackFunction(Action callback, WrapperFunction function)
        {
            return () =>
            {
                if (callback != null)
                {
                    callback();
                }

                function();
            };
        }

        /// <summary>
        /// Counts the watched video for the active location, then clears the location so the next
        /// request must activate its own.
        /// </summary>
        private static void PostVideoOperations()
        {
            RewardVideoData.IncreaseDailyCount();
            AdsManager.ActivateLocation(AdLocation.None);
        }

        /// <summary>
        /// Shows the menu on every LevelsForCrossPromotion-th started level: with a value of 3 the
        /// remainder must be 2, so counts 2, 5 and 8 qualify. The value must be non-zero for the
        /// modulo. When the menu is shown, onComplete is handed to it; otherwise it runs at once.
        /// </summary>
        public static void TryShowCrossPromotion(Action onComplete = null)
        {
            if (!AdsManager.AllAdsDisabled && GameSettings.EnableCrossPromotion &&
                LocalPlayer.StartedLevelCount % GameSettings.LevelsForCrossPromotion == GameSettings.LevelsForCrossPromotion - 1)
            {
                (MonoBehaviourSingleton<MenuManager>.Instance.GetMenu("CrossPromotionMenu") as CrossPromotionMenu).Show(onComplete);
            }
            else
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        }
    }
}
