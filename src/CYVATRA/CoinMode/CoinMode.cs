/*
 * Gates a repeatable coin-earning level behind an unlock, a cooldown, a parental gate and a
 * rewarded video. The unlock state lives on the coin world found in the world database. The
 * cooldown end is a DateTime kept in player prefs under TimeStampKey; ActivateTimer writes it, and
 * the availability check and the countdown text read it. TryStartCoinMode checks unlock, then
 * availability, then shows the gate and the video. Only when the video succeeds does it record the
 * level index, start the cooldown and launch the level, so the levels are played in turn and wrap
 * around.
 */
using elbeRo.Platform;
using elbeRo.Singleton;
using CYVATRA.Ads;
using CYVATRA.Game;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.UI.Dialogues;
using CYVATRA.World;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CYVATRA.CoinMode
{
    public static class CoinMode
    {
        /// <summary>
        /// Prefs key under which ActivateTimer stores the moment the cooldown ends.
        /// </summary>
        public static string TimeStampKey = "CoinModeCooldownTimeStamp";

        private static CoinModeWorld cachedCoinWorld;

        public static bool IsUnlocked { get { return CoinWorld.IsUnlocked; } }

        public static CoinModeWorld CoinWorld
        {
            get
            {
                // Unity object truthiness makes this true both for null and for a destroyed world;
                // FirstOrDefault yields null when no CoinModeWorld exists, in which case the
                // lookup runs again on the next access.
                if (!cachedCoinWorld)
                    cachedCoinWorld = WorldDatabase.GetWorldsOfType<CoinModeWorld>().FirstOrDefault();

                return cachedCoinWorld;
            }
        }

        public static int LastPlayedCoinLevel
        {
            // The default of -1 means no coin level has been played, so NextCoinLevelIndex starts
            // at 0.
            get { return PlayerPrefsManager.GetInt("LastPlayedCoinLevel", -1); }
            set { PlayerPrefsManager.SetInt("LastPlayedCoinLevel", value); }
        }

        public static bool IsCoinModeAvailable
        {
            get
            {
                var timeNow = DateTime.Now;
                var cooldownTime = PlayerPrefsManager.GetObject<DateTime>(TimeStampKey);
                var timeRemaining = cooldownTime - timeNow;

                // DateTime.MinValue, the default DateTime, counts as a cooldown that was never
                // started. Example: the cooldown ends at 12:00; at 11:30 there are 30 minutes
                // left, so this returns false, and from 12:00 on it returns true.
                if (cooldownTime == DateTime.MinValue || cooldownTime < timeNow || timeRemaining.TotalSeconds == 0)
                    return true;

                return false;
            }
        }

        public static string RemainingTime
        {
            get
            {
                var timeNow = DateTime.Now;
                var cooldownTime = PlayerPrefsManager.GetObject<DateTime>(TimeStampKey);
                var timeSpan = cooldownTime - timeNow;
                var timeRemainingString = "";

                // Example: 1 h 5 min 3 s gives "01:05:03", while 4 min 7 s gives "04:07". Hours
                // excludes whole days.
                if (timeSpan.TotalHours >= 1)
                    timeRemainingString = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                else
                    timeRemainingString = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

                return timeRemainingString;
            }
        }

        public static int NextCoinLevelIndex
        {
            get
            {
                var nextLevel = LastPlayedCoinLevel + 1;
                // Wraps to the first level. Example: with 3 levels and 2 last played, 3 >= 3 gives
                // 0.
                if (nextLevel >= CoinWorld.LevelDataList.Count)
                    nextLevel = 0;

                return nextLevel;
            }
        }

        public static CoinModeLevelData GetNextCoinLevel { get { return CoinWorld.LevelDataList[NextCoinLevelIndex]; } }

        public static void TryUnlockCoinMode()
        {
            // This only ever sets the world unlocked, never locked again.
            if (CoinWorld.UnlockRequirementsFulfilled)
                CoinWorld.IsUnlocked = true;
        }

        public static void ActivateTimer()
        {
            var timeStamp = DateTime.Now;
            // The configured cooldown duration is added to the current local time to get the end
            // timestamp.
            timeStamp += GameSettings.CoinModeCooldown;

            PlayerPrefsManager.SetObject(TimeStampKey, timeStamp);
        }

        public static void TryStartCoinMode(Action<bool> callback = null)
        {
            if (IsUnlocked)
            {
                if (IsCoinModeAvailable)
                {
                    // The first delegate runs when the parental gate lets the player through; the
                    // second reports failure to the caller.
                    MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("CoinMode", false, null, null,
                        delegate
                        {
                            var action = new Action<bool>(delegate (bool success)
                            {
                                if (success)
                                {
                                    // Read the level before LastPlayedCoinLevel changes, because
                                    // both GetNextCoinLevel and NextCoinLevelIndex are derived
                                    // from it; after the write they would point one level further.
                                    var nextLevel = GetNextCoinLevel;

                                    LastPlayedCoinLevel = NextCoinLevelIndex;
                                    ActivateTimer();

                                    LevelManager.StartLevel(nextLevel);
                                }

                                // The caller learns the video outcome whether or not a level was
                                // started.
                                if (callback != null)
                                    callback(success);
                            });

                            AdsManager.ShowRewardedVideo(action, AdLocation.CoinMode, true, new Dictionary<string, object>
                            {
                                { "location", "Coin Mode" }
                            }, true, null);
                        }, delegate
                        {
                            if (callback != null)
                                callback(false);
                        });
                }
                else
                {
                    // On cooldown, nothing is shown; the caller only gets false.
                    if (callback != null)
                        callback(false);
                }
            }
            else
            {
                // When locked, the world's localization id is shown as the error text.
                MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show(CoinWorld.UnlockWorldLoca, "OK", null, false, null, null);
                if (callback != null)
                    callback(false);
            }
        }
    }
}
