/*
 * Drives the game through scripted taps and engine runs to check its rewards: rewarded videos with
 * a daily limit for each place, the daily prize wheel and its slots, the spin the shop owes,
 * achievements and their overlay, scheduled gift notifications, the news banner and the season
 * event. Every test begins with Start, which clears static timers and the platform services'
 * queues before booting the first scene. Restart keeps saved preferences, so the tests model a
 * later launch with it. They move time or releases forward by writing dates into preferences or by
 * setting Application.version.
 */
using System;
using System.Linq;
using CYVATRA;
using CYVATRA.Ads;
using CYVATRA.Events;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Platform.News;
using CYVATRA.Shop;
using CYVATRA.Social;
using CYVATRA.UI.Dialogues;
using CYVATRA.UI.Dialogues.PrizeWheel;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host;
using Host.Assets;
using Host.Scenes;
using Host.Scenes.MainMenu;
using Prime31;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rewarded videos, the daily prize wheel, achievements, local notifications, news and the
    /// season event.
    /// </summary>
    public class RewardsTests : GameTest
    {
        /// <summary>
        /// The season event, the gift notification and the wheel's costume slot all give this
        /// costume. The getter asks the database on every read, so each engine run gets its own
        /// item.
        /// </summary>
        private static CostumeItem Seal { get { return CostumeDatabase.GetCostumeItem(13); } }

        /// <summary>
        /// Starts with no video and nothing scheduled; the wheel's one-second clock lives in a
        /// static that died with the last engine reset, so it is made again.
        /// </summary>
        private static void Start()
        {
            // Reflection is needed because the field is private and static; passing null as the
            // instance is how a static field is set.
            typeof(UIPrizeWheelDialog).GetField("timer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            // The platform services keep static queues of ads, notifications and sign-ins. They
            // are cleared before SceneSetup.Start, so what later tests find scheduled comes only
            // from this boot.
            EtceteraAndroid.Reset();
            UnityEngine.Social.Reset();
            SceneSetup.Start();
            // One action's worth of frames lets the first scene finish starting, including the
            // daily wheel, before anything is checked.
            Engine.Run(Commands.FramesPerAction);
        }

        [Fact]
        public void WatchedVideoGivesItsCoinsAndTheButtonGreysOutAtTheDailyLimit()
        {
            Start();
            // Every fresh start opens the daily wheel, so closing it is what reaches the main
            // menu.
            Run("tap Close");
            var watched = 0;
            // Adds up the coins each WatchedVideoEvent reports, so the end can check that the
            // events and the balance agree.
            EventSystem.Instance.AddListener<WatchedVideoEvent>(e => watched += e.Coins);

            // With no ad loaded, the video menu only shows a notice and falls back to the main
            // menu after a second.
            Run("tap Video");
            Assert.Equal("ChartboostVideo", Menu);
            Assert.Contains("No video right now.", Screens.Describe());
            Engine.RunSeconds(1f);
            Assert.Equal("MainMenu", Menu);

            // An available ad is not enough: coins come only once a watch is reported finished, so
            // the balance stays at zero.
            Run("ad available");
            Run("tap Video");
            Assert.Contains("No video right now.", Screens.Describe());
            Assert.Equal(0, Coins);

            Run("ad watched");
            // Each pass pays 500. The later total of 1,500 means GeneralVideosPerDay is 3, so the
            // balance goes 500, 1,000, 1,500.
            for (int i = 1; i <= RewardAssets.GeneralVideosPerDay; i++)
            {
                // The wait lets the previous reward screen close before the next tap.
                Engine.RunSeconds(1f);
                Run("tap Video");
                Assert.Contains("ChartboostVideo: + 500 | Thank you for watching! Here are your coins:", Screens.Describe());
                Assert.Equal(500 * i, Coins);
            }
            Assert.Equal(500 * RewardAssets.GeneralVideosPerDay, watched);

            // The day's videos are used up: the button is grey and counts down to midnight.
            Engine.RunSeconds(1f);
            Assert.True(AdsManager.IsDailyLimitReached(AdLocation.General));
            Assert.Matches(@"Free coins \| \d\d:\d\d:\d\d \| 500", Screens.Describe());
            Assert.Equal(0f, GameObject.Find("Video").GetComponent<UISaturation>().Saturation);
            // At the limit a tap opens nothing and pays nothing.
            Run("tap Video");
            Assert.Equal("MainMenu", Menu);
            Assert.Equal(1500, Coins);
            // Each place has its own limit.
            Assert.False(AdsManager.IsDailyLimitReached(AdLocation.SpinWheel));
            Assert.Empty(Errors);
        }

        [Fact]
        public void DailyLoginShowsTheWheelOnceADayAndTheSpinGrantsTheSlotItStopsOn()
        {
            Start();
            Assert.True(UIPrizeWheelDialog.Instance.IsActive);
            // After the first login the saved day counter already reads 2; the 1 is only the
            // default for a missing key.
            Assert.Equal(2, PlayerPrefsManager.GetInt("DailyLoginBonus.Day", 1));
            Assert.Contains("Daily prize wheel | 500 | 1,000 | Spin", Screens.Describe());

            // The seed fixes which slot the wheel stops on, but the checks below accept either
            // kind of result.
            UnityEngine.Random.InitState(1);
            Run("tap Spin");
            Engine.RunSeconds(5f);
            string result = UIPrizeWheelDialog.Instance.GetComponentsInChildren<UILabel>().Single(l => l.name == "Result").text;
            // The label is either a plus sign and a coin amount with thousands separators, such as
            // "+1,000" parsing to 1000, which must equal the whole balance because coins start at
            // zero, or the Seal's name.
            if (result.StartsWith("+", StringComparison.Ordinal)) Assert.Equal(int.Parse(result.Substring(1), System.Globalization.NumberStyles.AllowThousands), Coins);
            else Assert.True(Seal.IsUnlocked && result == "Seal", result);
            Assert.False(UIPrizeWheelDialog.IsWheelAvailable());
            Run("tap Close");
            Engine.RunSeconds(1f);
            // Only the tens of seconds are matched, because about a second has passed since the
            // thirty-minute wait began.
            Assert.Contains("Free spin in 00:29:5", Screens.Describe());

            // Later the same day: no wheel.
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.False(UIPrizeWheelDialog.Instance.IsActive);

            // A day after the last one: the wheel for the next day.
            PlayerPrefsManager.SetObject("DailyLoginBonus.LastDate", DateTime.Now.AddHours(-24));
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.True(UIPrizeWheelDialog.Instance.IsActive);
            Assert.Equal(3, PlayerPrefsManager.GetInt("DailyLoginBonus.Day", 1));
            Assert.Empty(Errors);
        }

        [Fact]
        public void WheelSlotsGiveCoinsACostumeOrTheRandomPrize()
        {
            Start();
            // The slots used are 0 for 500 coins, 1 for the Seal and 3 for the random prize.
            PrizeWheelRewardSlot[] slots = GameSettings.PrizeWheelRewardSlots;
            int amount;
            // Grant returns the costume it gave and equips it; the amount is not checked here.
            Assert.Same(Seal, PrizeWheelReward.Grant(PrizeWheelReward.CreateItem(slots[1], 1), out amount));
            Assert.True(Seal.IsUnlocked);
            Assert.Same(Seal, CostumeManager.CurrentCostume);

            PrizeWheelReward.Grant(PrizeWheelReward.CreateItem(slots[0], 1), out amount);
            Assert.Equal(500, Coins);
            // Nothing left to win: the costume slot and the random prize give coins instead.
            PrizeWheelReward.Grant(PrizeWheelReward.CreateItem(slots[1], 1), out amount);
            PrizeWheelReward.Grant(PrizeWheelReward.CreateItem(slots[3], 1), out amount);
            // 2,500 is the 500 from slot 0 plus 2,000 between the costume slot, whose costume is
            // already owned, and the random prize.
            Assert.Equal(2500, Coins);
        }

        [Fact]
        public void ShopOffersAnOwedSpinOncePerVersion()
        {
            Start();
            CostumeDatabase.GetCostumeItem(5).IsUnlocked = true;
            // Closed unspun: the spin is owed, the next free one is minutes away.
            Run("tap Close");
            // The first shop visit after an unspun close shows the wheel; the second visit in the
            // same version does not.
            Run("tap Start");
            Run("tap Shop");
            Assert.True(UIPrizeWheelDialog.Instance.IsActive);
            Run("tap Close");
            Run("tap Back");
            Run("tap Shop");
            Assert.False(UIPrizeWheelDialog.Instance.IsActive);

            // An update: the owed spin is offered again.
            Application.version = "1.1";
            try
            {
                Restart();
                Engine.Run(Commands.FramesPerAction);
                Run("tap Start");
                Run("tap Shop");
                Assert.True(UIPrizeWheelDialog.Instance.IsActive);
            }
            finally
            {
                Application.version = "1.0";
            }
        }

        [Fact]
        public void WheelButtonPlaysAVideoForASpinOnceOneIsDue()
        {
            Start();
            Run("tap Close");
            // Closed without spinning: the spin is kept.
            Engine.RunSeconds(1f);
            // The wheel button on the main menu shows the kept spin.
            Assert.Contains("Spin now!", Screens.Describe());
            Run("tap PrizeWheel");
            Assert.Contains("No video right now.", Screens.Describe());
            Run("tap OK");

            // After a watched video the button opens the wheel, and one spin uses up the SpinWheel
            // place's daily allowance.
            Run("ad available");
            Run("ad watched");
            Run("tap PrizeWheel");
            Assert.True(UIPrizeWheelDialog.Instance.IsActive);
            Assert.True(AdsManager.IsDailyLimitReached(AdLocation.SpinWheel));
            Assert.Empty(Errors);
        }

        [Fact]
        public void AchievementProgressIsKeptAndCompletionAnnouncedOnce()
        {
            Start();
            Run("tap Close");
            var manager = CYVATRAAchievementsManager.Instance;
            Assert.True(manager.HasBeenInitialized);
            // The service refused sign-in; the restart below depends on that failure.
            Assert.False(manager.IsAuthenticated);
            var events = 0;
            EventSystem.Instance.AddListener<AchievementEvent>(e => { if (e.Completed) events++; });

            CostumeDatabase.GetCostumeItem(3).IsUnlocked = true;
            AchievementChecker.CheckAndReportShoppingAchievements();
            // With one costume unlocked, ShoppingTime reports progress 33.
            Assert.Equal(33f, manager.GetAchievement(a => a.AchievementsId == "ShoppingTime").Progress);
            CostumeDatabase.GetCostumeItem(CostumeId.Albert_28).IsUnlocked = true;
            AchievementChecker.CheckAndReportAmazingAchievement();
            // Reporting twice raises only one completed event.
            AchievementChecker.CheckAndReportAmazingAchievement();
            Assert.True(manager.HasUnlockedAchievement("Amazing"));
            Assert.Equal(1, events);
            // Not sent to the refused service: kept to be sent again.
            Assert.True(manager.GetAchievement(a => a.AchievementsId == "Amazing").IsReportPending);

            MenuManager.Instance.ActivateMenu("Achievements");
            Engine.Run(Commands.FramesPerAction);
            // Sorting by name puts the rows in the order the label check expects. There is one row
            // for each id in AchievementsPart.Ids.
            var rows = UnityEngine.Object.FindObjectsOfType<UIAchievementsItem>().OrderBy(r => r.name).ToArray();
            Assert.Equal(AchievementsPart.Ids.Length, rows.Length);
            Assert.Equal(new[] { "Shopping time", "Amazing" }, rows.Take(2).Select(r => r.GetComponentsInChildren<UILabel>()[0].text));
            // Saturation 0 draws the unfinished ShoppingTime row grey, and 1 draws the finished
            // Amazing row in full colour.
            Assert.Equal(0f, rows[0].GetComponentInChildren<UISaturation>().Saturation);
            Assert.Equal(1f, rows[1].GetComponentInChildren<UISaturation>().Saturation);

            // The last sign-in failed, so the next start does not sign in; the progress stays.
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.False(CYVATRAAchievementsManager.Instance.HasBeenInitialized);
            Assert.True(CYVATRAAchievementsManager.Instance.HasUnlockedAchievement("Amazing"));
            // The start skipped Initialize, so it is called by hand; the stored progress of 33 is
            // then read back.
            CYVATRAAchievementsManager.Instance.Initialize();
            Assert.Equal(33f, CYVATRAAchievementsManager.Instance.GetAchievement(a => a.AchievementsId == "ShoppingTime").Progress);
            Assert.Empty(Errors);
        }

        [Fact]
        public void OverlayShowsACompletedAchievementTheServiceTookThenSlidesAway()
        {
            Start();
            Run("tap Close");
            // The saved progress of 100 matches the completed flag the event carries.
            PlayerPrefsManager.SetFloat("AchievementProgressAmazing", 100f);
            EventSystem.Instance.SendEvent<AchievementEvent>(e =>
            {
                e.AchievementId = "Amazing";
                e.Completed = true;
                e.ShouldDisplayNotification = true;
            });
            Engine.Run(Commands.FramesPerAction);
            Assert.Contains("| Amazing", Screens.Describe());
            // Five seconds is enough for the overlay to slide off and leave the described screens.
            Engine.RunSeconds(5f);
            Assert.DoesNotContain("| Amazing", Screens.Describe());
        }

        [Fact]
        public void NotificationsAreScheduledAndAShownOneGivesItsCostumeOnce()
        {
            Start();
            // As many as there are costumes to give: one, the Seal.
            EtceteraAndroid.Notification scheduled = EtceteraAndroid.scheduledNotifications.Single();
            Assert.Equal("A gift is waiting", scheduled.title);
            Assert.Equal(scheduled.id, PlayerPrefsManager.GetInt("Notification.Gift1", -1));
            // The range from 23.9 to 24 hours allows for the time that passes between scheduling
            // and this check.
            Assert.InRange((scheduled.fireTime - DateTime.Now).TotalHours, 23.9, 24.0);

            // Restarted, the same version: every pending one is scheduled again, under new ids.
            Restart();
            Engine.Run(Commands.FramesPerAction);
            // After the restart two gifts are scheduled, and their ids, read from the saved keys,
            // must match in order.
            Assert.Equal(new[] { PlayerPrefsManager.GetInt("Notification.Gift1", -1), PlayerPrefsManager.GetInt("Notification.Gift2", -1) },
                EtceteraAndroid.scheduledNotifications.Select(n => n.id));

            // The day has come: the next start gives its costume.
            PlayerPrefsManager.SetObject("Notification.Gift1.TimeScheduled", DateTime.Now.AddMinutes(-1));
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.True(Seal.IsUnlocked);
            Assert.Same(Seal, CostumeManager.CurrentCostume);
            // The reward dialog opens after a delay, and afterwards only the second gift is still
            // scheduled.
            Engine.RunSeconds(3f);
            Assert.True(CostumeRewardDialogue.Instance.IsActive);
            Assert.Equal("Another gift", EtceteraAndroid.scheduledNotifications.Single().title);

            // After switching to costume 0 and restarting, the Seal is not equipped again, so the
            // gift is given only once.
            CostumeManager.SetCostume(0);
            Restart();
            Engine.Run(Commands.FramesPerAction);
            Assert.Equal(0, CostumeManager.CurrentCostume.CostumeId);
            Assert.Empty(Errors);
        }

        [Fact]
        public void NewsShowsTheFirstLockedCostumeAndOpensTheShopAtIt()
        {
            Start();
            Run("tap Close");
            // The latest news is the first locked costume, which here has id 4.
            Assert.Equal(4, ((OutfitNews)NewsDatabase.GetLatestNews()).Costume.CostumeId);
            Assert.Contains("New: the Golden costume!", Screens.Describe());

            Run("tap News");
            Assert.Equal("Shop", Menu);
            Assert.Contains("Outfits", Screens.Describe());

            // Once that costume is unlocked there is no news, and back on the main menu the banner
            // is gone.
            CostumeDatabase.GetCostumeItem(4).IsUnlocked = true;
            Assert.Null(NewsDatabase.GetLatestNews());
            // Escape acts as the back button and leaves the shop.
            Run("key Escape");
            Assert.Equal("MainMenu", Menu);
            Assert.DoesNotContain("Golden", Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void ChristmasSwapsTheArenaGivesItsCostumeAndGreets()
        {
            Start();
            Run("tap Close");
            Assert.Null(GameSettings.GetActiveSeasonEventSettings());
            Assert.Contains("Welcome to the show!", Screens.Describe());
            Assert.NotNull(GameObject.Find("Arena"));

            // ActiveSeason reads the switch at once, but the scene only shows the season after the
            // new boot below.
            Resources.Load<GameSettings>("GameSettings").Set("showChristmasItems", new FeatureSwitch { iOS = true, android = true });
            Assert.Equal(SeasonEvent.Christmas2016, GameSettings.ActiveSeason);
            // A new start with the Christmas build.
            Engine.Quit();
            // The shutdown flag is cleared after Quit, so the rebooted run does not start as if it
            // were shutting down.
            typeof(elbeRo.General.CachedMonoBehaviour).GetProperty("IsApplicationShuttingDown").SetValue(null, false);
            Engine.Reset();
            SceneSetup.RegisterAll();
            // The switch is set again after Reset and RegisterAll and before Boot, so the first
            // scene reads it when it starts.
            Resources.Load<GameSettings>("GameSettings").Set("showChristmasItems", new FeatureSwitch { iOS = true, android = true });
            Engine.Boot(SceneSetup.FirstScene);
            Engine.Run(Commands.FramesPerAction);

            Assert.Equal("Christmas2016", GameSettings.GetActiveSeasonEventSettings().Id);
            Assert.Contains("Merry Christmas!", Screens.Describe());
            Assert.DoesNotContain("Welcome to the show!", Screens.Describe());
            // The season replaces the Arena object with a ChristmasArena instance, and it gives
            // and equips the Seal.
            Assert.Null(GameObject.Find("Arena"));
            Assert.NotNull(GameObject.Find("ChristmasArena(Clone)"));
            Assert.True(Seal.IsUnlocked);
            Assert.Same(Seal, CostumeManager.CurrentCostume);
            Assert.Empty(Errors);
        }
    }
}
