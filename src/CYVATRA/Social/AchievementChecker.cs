/*
 * Computes achievement progress from game state and reports it to the CYVATRAAchievementsManager
 * singleton. The state covers bought costumes, one unlocked costume, won event shows, stars in
 * world 1, the coin balance, combos and jump height. Each check first asks the manager whether the
 * achievement is already unlocked and skips it if so. The show, combo, fish snacks and jump checks
 * do nothing while the current menu is a CustomLevelHUD. At start the component re-sends pending
 * reports and runs a one-time full pass without notifications, while the public overloads report
 * with notifications. The jump check depends on a static flag that InitCheckForHugeJumpAchievement
 * must set first.
 */
using System.Linq;
using elbeRo.Platform;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Game.Costumes;
using CYVATRA.LevelEditor.UI;
using CYVATRA.Level;
using CYVATRA.Shop;
using CYVATRA.World;
using UnityEngine;

namespace CYVATRA.Social
{
    public class AchievementChecker : MonoBehaviourSingleton<AchievementChecker>
    {
        #region Life Cycle

        protected override void OnStart()
        {
            base.OnStart();

            // Pending reports go out before the full pass, so stored progress is re-sent before
            // new values are computed.
            CheckPendingAchievements();
            CheckAllAchievements();
        }

        #endregion

        /// <summary>
        /// Runs at most once per stored preference. The AchievementsChecked flag is written before
        /// the checks, so later calls return at once even if a check stops midway. Passing false
        /// reports without notifications, and the total counts reports sent, not unlocks.
        /// </summary>
        public static void CheckAllAchievements()
        {
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && !PlayerPrefsManager.GetBool("AchievementsChecked", false))
            {
                PlayerPrefsManager.SetBool("AchievementsChecked", true);

                int reported = 0;

                reported += CheckAndReportShoppingAchievements(false);
                reported += CheckAndReportAmazingAchievement(false);
                reported += CheckAndReportShowAchievments(false);
                reported += CheckAndReportStarMasterAchievement(false);
                reported += CheckAndReportCoinsAchievements(false);

                Debug.Log("AchievementChecker: All achievements checked, " + reported + " were updated.");
            }
        }

        /// <summary>
        /// Re-sends each stored achievement that is marked as pending and not yet unlocked, with
        /// its stored progress and no notification; null entries are skipped.
        /// </summary>
        public static void CheckPendingAchievements()
        {
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance)
            {
                foreach (var achievements in MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.Achievements)
                {
                    if (achievements != null && achievements.IsReportPending &&
                        !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement(achievements.AchievementsId))
                    {
                        MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement(achievements.AchievementsId, achievements.Progress, false);
                    }
                }
            }
        }

        /// <summary>
        /// Public overloads like this one report with notifications. The private overloads take the
        /// flag so that CheckAllAchievements can report silently.
        /// </summary>
        public static int CheckAndReportShoppingAchievements()
        {
            return CheckAndReportShoppingAchievements(true);
        }

        private static int CheckAndReportShoppingAchievements(bool displayNotification)
        {
            int reported = 0;

            // Cast to float so the divisions below are not integer division. Example with 2
            // costumes: ShoppingTime 2/3 gives 67, Shopaholic 2/10 gives 20 and ShopMaster 2/20
            // gives 10. Clamp01 caps each tier at 100 once the count reaches its divisor.
            var numBoughtCostumes = (float)CostumeManager.NumBoughtCostumes;
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && numBoughtCostumes > 0)
            {
                if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ShoppingTime"))
                {
                    float progress = Mathf.Round(Mathf.Clamp01(numBoughtCostumes / 3.0f) * 100);
                    MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ShoppingTime", progress, displayNotification);
                    ++reported;
                }

                if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("Shopaholic"))
                {
                    float progress = Mathf.Round(Mathf.Clamp01(numBoughtCostumes / 10.0f) * 100);
                    MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("Shopaholic", progress, displayNotification);
                    ++reported;
                }

                if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ShopMaster"))
                {
                    float progress = Mathf.Round(Mathf.Clamp01(numBoughtCostumes / 20.0f) * 100);
                    MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ShopMaster", progress, displayNotification);
                    ++reported;
                }
            }

            return reported;
        }

        public static int CheckAndReportAmazingAchievement()
        {
            return CheckAndReportAmazingAchievement(true);
        }

        private static int CheckAndReportAmazingAchievement(bool displayNotification)
        {
            // Reports full progress once costume Albert_28 is unlocked; this achievement has no
            // partial progress.
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("Amazing") && CostumeDatabase.GetCostumeItem(CostumeId.Albert_28).IsUnlocked)
            {
                MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("Amazing", 100, displayNotification);
                return 1;
            }
            return 0;
        }

        public static int CheckAndReportShowAchievments()
        {
            return CheckAndReportShowAchievments(true);
        }

        private static int CheckAndReportShowAchievments(bool displayNotification)
        {
            // Play in a custom level does not count toward show achievements.
            if (MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu is CustomLevelHUD)
            {
                return 0;
            }
            int reported = 0;
            int wonShows = 0;

            var levels = LevelDatabase.GetAllLevel<RegularLevelData>();
            int levelCount = levels.Count;
            for (int i = 0; i < levelCount; i++)
            {
                RegularLevelData levelData = levels[i];
                // Counts only event shows with at least one star won. A level entry that is null
                // or destroyed fails the first test and is skipped.
                if (levelData && (levelData.ShowType == ShowType.EventShow) && levelData.WonStars > 0)
                {
                    ++wonShows;
                }
            }

            if (wonShows > 0 && MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ShowMaster"))
            {
                MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ShowMaster", 100, displayNotification);
                ++reported;
            }

            // ShowKing scales with the count: 3 won shows give 3/4 = 75, and four or more give
            // 100. It is reported whenever at least one show is won, in the same pass as
            // ShowMaster.
            if (wonShows > 0 && MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ShowKing"))
            {
                float progress = Mathf.Round(Mathf.Clamp01(wonShows / 4.0f) * 100);
                MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ShowKing", progress, displayNotification);
                ++reported;
            }
            return reported;
        }

        public static int CheckAndReportStarMasterAchievement()
        {
            return CheckAndReportStarMasterAchievement(true);
        }

        private static int CheckAndReportStarMasterAchievement(bool displayNotification)
        {
            int totalLevels = 0;
            int totalWonStars = 0;
            var worlds = WorldManager.OrderedWorlds;
            // Only the LevelWorld whose WorldId is 1 is scored. If no such world exists, both
            // totals stay 0 and nothing is reported.
            var levelWorld = worlds.FirstOrDefault(w => w is LevelWorld && w.WorldId == 1) as LevelWorld;

            if (levelWorld)
            {
                totalLevels = 0;
                // Counts the visible levels that are RegularLevelData and sums their stars; other
                // level kinds are left out of both totals.
                foreach (var level in levelWorld.VisibleLevel)
                {
                    var regularLevel = level as RegularLevelData;
                    if (regularLevel)
                    {
                        ++totalLevels;
                        totalWonStars += regularLevel.WonStars;
                    }
                }
            }

            if (totalWonStars > 0 && MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("StarMaster"))
            {
                // Three stars per level counts as full progress: 15 stars over 10 levels gives
                // 15/30 = 50. totalLevels is at least 1 here, because stars only come from counted
                // levels.
                float progress = Mathf.Round(Mathf.Clamp01(totalWonStars / (3.0f * totalLevels)) * 100);
                MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("StarMaster", progress, displayNotification);
                return 1;
            }
            return 0;
        }

        public static int CheckAndReportCoinsAchievements()
        {
            return CheckAndReportCoinsAchievements(true);
        }

        private static int CheckAndReportCoinsAchievements(bool displayNotification)
        {
            int reported = 0;

            // Each coin tier divides the current balance by its own divisor, clamps the result to
            // 0..1 and scales it to a whole percent. A balance of 0 or less reports nothing.
            var coins = LocalPlayer.GetCredits(MoneyType.Coin);
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && coins > 0)
            {
                if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("Coins100000"))
                {
                    float progress = Mathf.Round(Mathf.Clamp01(coins / 1000.0f) * 100);
                    MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("Coins100000", progress, displayNotification);
                    ++reported;
                }

                if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("Coins500000"))
                {
                    float progress = Mathf.Round(Mathf.Clamp01(coins / 5000.0f) * 100);
                    MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("Coins500000", progress, displayNotification);
                    ++reported;
                }

                if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("Millionair"))
                {
                    float progress = Mathf.Round(Mathf.Clamp01(coins / 10000.0f) * 100);
                    MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("Millionair", progress, displayNotification);
                    ++reported;
                }
            }

            return reported;
        }

        /// <summary>
        /// The thresholds are cumulative: a multiplier of 8 can report ComboMaster, ComboKing and
        /// ComboHero in one call. Each is reported only if not yet unlocked, and always with a
        /// notification.
        /// </summary>
        public static void CheckAndReportComboAchievements(int currentMultiplier)
        {
            if (MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu is CustomLevelHUD)
            {
                return;
            }
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance)
            {
                if (currentMultiplier >= 3)
                {

                    if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ComboMaster"))
                    {
                        MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ComboMaster", 100, true);
                    }
                }

                if (currentMultiplier >= 5)
                {

                    if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ComboKing"))
                    {
                        MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ComboKing", 100, true);
                    }
                }

                if (currentMultiplier >= 8)
                {
                    if (!MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("ComboHero"))
                    {
                        MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("ComboHero", 100, true);
                    }
                }
            }
        }

        public static void CheckAndReportFishSnacksAchievement(int currentCombo)
        {
            if (MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu is CustomLevelHUD)
            {
                return;
            }
            // A combo of 3 or more reports FishSnacks once; later calls stop at the unlocked
            // check.
            if (currentCombo >= 3 && MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("FishSnacks"))
            {
                MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("FishSnacks", 100, true);
            }
        }

        /// <summary>
        /// Gates the jump check so it stops querying the manager after one report. It stays false
        /// until InitCheckForHugeJumpAchievement runs, so no jumps are checked before that call.
        /// </summary>
        private static bool checkForHugeJumpAchievement;

        public static void InitCheckForHugeJumpAchievement()
        {
            if (MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance)
            {
                // The flag is left unchanged when the manager is missing, so a value from an
                // earlier init stays in effect.
                checkForHugeJumpAchievement = !MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.HasUnlockedAchievement("HugeJump");
            }
        }

        public static void CheckAndReportHugeJumpAchievement(float _currentPosY)
        {
            if (MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu is CustomLevelHUD)
            {
                return;
            }
            // The first height at or above 66 clears the flag before reporting, so later calls do
            // not report again until the next init.
            if (checkForHugeJumpAchievement && MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance && _currentPosY >= 66.0f)
            {
                checkForHugeJumpAchievement = false;
                MonoBehaviourSingleton<CYVATRAAchievementsManager>.Instance.ReportAchievement("HugeJump", 100, true);
            }
        }
    }
}
