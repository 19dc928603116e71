/*
 * Singleton wrapper around the Spil SDK for ads, analytics and remote config. On awake it marks
 * both ad types unavailable, subscribes to the SDK's ad and parental gate events, and starts a
 * coroutine that requests a rewarded video after a delay; OnDestroy unsubscribes. The availability
 * flags follow the SDK's available and not-available events. Showing a rewarded video or an
 * interstitial stores a single completion callback, which the ad-finished handler invokes and
 * clears. In the editor, rewarded videos count as always available and complete at once.
 */
using elbeRo.General;
using elbeRo.Singleton;
using SpilGames.Unity;
using SpilGames.Unity.Base.SDK;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.ThirdParty
{
    public class SpilCYVATRA : MonoBehaviourSingleton<SpilCYVATRA>
    {
        public enum LevelEventType
        {
            LevelStarted,
            LevelCompleted,
            LevelFailed
        }

        [SerializeField]
        private bool preloadRewardedVideos = true;
        [SerializeField]
        private float waitBeforePreloading = 5;

        public bool IsRewardedVideoAvailable
        {
            get
            {
                if (Application.isEditor)
                {
                    return true;
                }

                // Reading the property while no video is available also asks the SDK to load one.
                // Polling it therefore doubles as a preload request when preloadRewardedVideos is
                // on.
                if (!isRewardedVideoAvailable)
                {
                    PreloadVideos();
                }

                return isRewardedVideoAvailable;
            }
            set
            {
                isRewardedVideoAvailable = value;
            }
        }

        public bool IsInterstitialAvailable { get; set; }

        private Action<bool> onComplete;
        private bool isRewardedVideoAvailable;

        public void ShowRewardedVideo(Action<bool> onComplete)
        {
            // Replaces any callback still waiting on an earlier ad.
            this.onComplete = onComplete;
            if (Application.isEditor)
            {
                if (onComplete != null)
                    onComplete(true);
            }
            else
            {
                // Playback is requested even when no video is ready; the preload only asks the SDK
                // to fetch one.
                if (!IsRewardedVideoAvailable)
                {
                    PreloadVideos();
                }

                Spil.Instance.PlayVideo();
            }
        }

        public void ShowInterstitial(string location, Action<bool> onComplete = null)
        {
            this.onComplete = onComplete;
            // Sends a custom event named after the location, with no parameters. The stored
            // callback runs when the SDK reports that an ad finished.
            TrackEvent(location, new Dictionary<string, object>());
        }

        /// <summary>
        /// Tracks an event in the SPIL Games dashboard.
        /// </summary>
        /// <param name="trackEvent">Event key.</param>
        /// <param name="eventParams">Event parameters.</param>
        public void TrackEvent(string trackEvent, Dictionary<string, object> eventParams)
        {
            Spil.Instance.SendCustomEvent(trackEvent, eventParams);
        }

        public void TrackRewardButtonClick(string type)
        {
            Spil.Instance.SendCustomEvent("rewardButtonClicked",
                new Dictionary<string, object> { { "type", type } });
        }

        /// <summary>
        /// Tracks the level event.
        /// </summary>
        /// <param name="levelEvent">Level event type.</param>
        /// <param name="level">Level data.</param>
        public void TrackLevelEvent(LevelEventType levelEvent, Level.AbstractLevelData level)
        {
            // The same ToString text is logged and sent as the level name, so the level's ToString
            // defines how levels appear in tracked events.
            string levelToString = level.ToString();

            Debug.Log(string.Format("[SPIL][{0}] - {1}", levelEvent,
                                    levelToString));

            switch (levelEvent)
            {
                case LevelEventType.LevelStarted:
                    Spil.Instance.TrackLevelStartEvent(levelToString);
                    break;
                case LevelEventType.LevelCompleted:
                    Spil.Instance.TrackLevelCompleteEvent(levelToString);
                    break;
                case LevelEventType.LevelFailed:
                    Spil.Instance.TrackLevelFailedEvent(levelToString);
                    break;
            }
        }

        /// <summary>
        /// Returns the SDK's remote config value for the given key.
        /// </summary>
        public string GetConfig(string value)
        {
            return Spil.Instance.GetConfigValue(value);
        }

        protected override void OnAwake()
        {
            base.OnAwake();

            IsRewardedVideoAvailable = false;
            IsInterstitialAvailable = false;

            // Removing each handler before adding it keeps a repeated OnAwake from subscribing
            // twice, since removing a handler that is not there does nothing.
            Spil.Instance.OnAdAvailable -= HandleSpilAdAvailable;
            Spil.Instance.OnAdAvailable += HandleSpilAdAvailable;
            Spil.Instance.OnAdNotAvailable -= HandleSpilAdNotAvailable;
            Spil.Instance.OnAdNotAvailable += HandleSpilAdNotAvailable;
            Spil.Instance.OnAdStarted -= HandleSpilVideoStarted;
            Spil.Instance.OnAdStarted += HandleSpilVideoStarted;
            Spil.Instance.OnAdFinished -= HandleSpilVideoFinished;
            Spil.Instance.OnAdFinished += HandleSpilVideoFinished;
            Spil.Instance.OnOpenParentalGate -= HandleParentalGateRequest;
            Spil.Instance.OnOpenParentalGate += HandleParentalGateRequest;

            elbeRo.General.Coroutine.Create(WaitAndPreloadVideo());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            Spil.Instance.OnAdAvailable -= HandleSpilAdAvailable;
            Spil.Instance.OnAdNotAvailable -= HandleSpilAdNotAvailable;
            Spil.Instance.OnAdStarted -= HandleSpilVideoStarted;
            Spil.Instance.OnAdFinished -= HandleSpilVideoFinished;
            Spil.Instance.OnOpenParentalGate -= HandleParentalGateRequest;
        }

        /// <summary>
        /// Other ad types leave both flags unchanged.
        /// </summary>
        private void HandleSpilAdAvailable(enumAdType adType)
        {
            if (adType == enumAdType.RewardVideo)
            {
                Debug.Log($"[SPIL] - Video available: {adType}");
                IsRewardedVideoAvailable = true;
            }

            if (adType == enumAdType.Interstitial)
            {
                Debug.Log($"[SPIL] - Interstitial available: {adType}");
                IsInterstitialAvailable = true;
            }
        }

        private void HandleSpilAdNotAvailable(enumAdType adType)
        {
            Debug.Log("TEST - Spil Ad Not Available");

            if (adType == enumAdType.RewardVideo)
            {
                Debug.Log($"[SPIL] - Video not available: {adType}");
                IsRewardedVideoAvailable = false;
            }

            if (adType == enumAdType.Interstitial)
            {
                Debug.Log($"[SPIL] - Interstitial not available: {adType}");
                IsInterstitialAvailable = false;
            }
        }

        private void HandleSpilVideoStarted()
        {
            // Ducks sound effects and music to 0 while the ad plays; the finished handler raises
            // both back to 1.
            elbeRo.Audio.AudioManager.Instance.DuckCategory(elbeRo.Audio.AudioManager.sfxCategoryId, 0);
            elbeRo.Audio.AudioManager.Instance.DuckCategory(elbeRo.Audio.AudioManager.musicCategoryId, 0);
        }

        private void HandleSpilVideoFinished(SpilAdFinishedResponse response)
        {
            elbeRo.Audio.AudioManager.Instance.DuckCategory(elbeRo.Audio.AudioManager.sfxCategoryId, 1);
            elbeRo.Audio.AudioManager.Instance.DuckCategory(elbeRo.Audio.AudioManager.musicCategoryId, 1);

            Debug.Log(response);
            Debug.Log($"[SPIL] - {response}");

            // Only these two ad types can report a positive completion result.
            List<enumAdType> fullscreenAdTypes = new List<enumAdType>
            {
                enumAdType.Interstitial,
                enumAdType.RewardVideo
            };



            bool completeResult = false;
            Debug.Log($"[SPIL][{response.GetTypeAsEnum()}] - Finished");

            // Reason dismiss gives false and close gives true; any other reason or ad type also
            // yields false. A rewarded video that finishes with reason close therefore calls back
            // with true.
            if (fullscreenAdTypes.Contains(response.GetTypeAsEnum()) && response.reason == "dismiss")
            {
                Debug.Log($"[SPIL][DISMISS] - Executed FAIL Callback");
                completeResult = false;
            }
            else if (fullscreenAdTypes.Contains(response.GetTypeAsEnum()) && response.reason == "close")
            {
                Debug.Log($"[SPIL][CLOSE] - Executed SUCCESS Callback");

                completeResult = true;
            }

            // Clearing the callback after calling it answers each request at most once.
            if (onComplete != null)
            {
                onComplete(completeResult);
                onComplete = null;

                Debug.Log($"[SPIL][COMPLETE] - Executed COMPLETE Callback");
            }
            onComplete = null;

            // After a rewarded video, the flag is cleared and a new video is requested, so the
            // next show has one loaded.
            if (response.GetTypeAsEnum() == enumAdType.RewardVideo)
            {
                IsRewardedVideoAvailable = false;
                PreloadVideos();
            }

        }

        private void HandleParentalGateRequest()
        {
            // Tells the SDK the outcome of the parental gate dialog: true when it succeeds, false
            // when it fails.
            UI.Dialogues.UIParentalGate.Instance.ShowIOS(onSuccess: () =>
            {
                Spil.Instance.ClosedParentalGate(true);
            }, onFailure: () =>
            {
                Spil.Instance.ClosedParentalGate(false);
            });
        }

        private void PreloadVideos()
        {
            // With preloading turned off in the inspector, no rewarded videos are requested from
            // here.
            if (preloadRewardedVideos)
            {
                Spil.Instance.RequestRewardVideo();
            }
        }

        private IEnumerator WaitAndPreloadVideo()
        {
            // Waits waitBeforePreloading seconds after awake (5 by default) before the first
            // request.
            yield return new WaitForSeconds(waitBeforePreloading);
            PreloadVideos();
        }
    }
}
