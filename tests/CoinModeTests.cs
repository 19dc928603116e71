/*
 * Plays the coin bonus mode from the world selection with host command lines such as taps, ad
 * states and swipes. It reads the level manager, CoinMode's state and the stored cooldown
 * timestamp. StartAtWorlds sets up every test and PlayShow plays the level.
 */
using System;
using System.Linq;
using CYVATRA;
using CYVATRA.CoinMode;
using CYVATRA.Level;
using CYVATRA.Platform.IAP;
using elbeRo.Platform;
using Host;
using Host.Scenes;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The coin bonus mode: its world opens with the Lagoon's second level; a watched video plays
    /// the next coin level, whose score is paid out as coins, and starts the half-hour cooldown.
    /// </summary>
    public class CoinModeTests : GameTest
    {
        /// <summary>From the start to the world selection, the coin world open (or not) and a video ready.</summary>
        private static void StartAtWorlds(bool open)
        {
            // Level 2 of the regular levels opens the coin world, so unlocking or locking it
            // decides the open flag; Single throws unless exactly one level has that id.
            SceneSetup.Start();
            LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 2).IsUnlocked = open;
            Run("tap Close");
            // The ad is only made available here; each test decides whether a video is then
            // watched.
            Run("ad available");
            Run("tap Start");
            Run("wait 2");
        }

        /// <summary>The Lagoon's first level's two tricksets, played within the audience's patience.</summary>
        private static void PlayShow()
        {
            // A swipe right, then after 3.6 s a swipe back left, then 6 s for the show to end; the
            // fixed score of 426 depends on this timing.
            Run("swipe 960 280 1500 280");
            Run("wait 3.6");
            Run("swipe 1500 280 960 280");
            Run("wait 6");
        }

        [Fact]
        public void AWatchedVideoPlaysTheNextCoinLevelWhoseScoreIsPaidOutAndTheCooldownShows()
        {
            StartAtWorlds(true);
            Assert.True(CoinMode.IsUnlocked);
            Run("ad watched");
            Run("tap CoinMode");

            Assert.Equal(LevelScene.Name, SceneManager.GetActiveScene().name);
            Assert.IsType<CoinModeLevelController>(LevelManager.CurrentLevelController);
            Assert.Equal("Coins1", LevelManager.CurrentLevelController.Level.name);
            // The stored index is 0 while Coins1 plays, so the levels are counted from zero.
            Assert.Equal(0, CoinMode.LastPlayedCoinLevel);
            Assert.False(CoinMode.IsCoinModeAvailable);
            // The stored time lies a half hour (1800 s) ahead. The lower bound 1790 leaves room
            // for the seconds that pass between the watch and this check.
            Assert.InRange((PlayerPrefsManager.GetObject<DateTime>(CoinMode.TimeStampKey) - DateTime.Now).TotalSeconds, 1790, 1800);

            int before = Coins;
            PlayShow();
            var result = Assert.IsType<CoinModeLevelResult>(LevelManager.CurrentLevelResult);
            Assert.True(result.Succeeded);
            Assert.Equal(426, result.Score);
            Assert.Equal(before + 426, Coins);

            Restart();
            Run("tap Start");
            // Some ten seconds passed in PlayShow, so the countdown from 30:00 reads 29:5x.
            Assert.Matches(@"Coin bonus \| 29:5\d \|", Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheCoinDoublerDoublesThePayout()
        {
            StartAtWorlds(true);
            IAPManager.HasCoinDoubler = true;
            Run("ad watched");
            Run("tap CoinMode");
            int before = Coins;
            PlayShow();
            // With the doubler the paid score is 2 × 426 = 852, and the coins rise by the same.
            Assert.Equal(2 * 426, LevelManager.CurrentLevelResult.Score);
            Assert.Equal(before + 2 * 426, Coins);
            Assert.Empty(Errors);
        }

        [Fact]
        public void ALockedWorldADismissedVideoOrTheCooldownStartNothingAndTheLevelsComeInTurn()
        {
            StartAtWorlds(false);
            // A locked world answers with a notice rather than a level.
            Run("tap CoinMode");
            Assert.Contains("Win the Lagoon's first show to open the coin bonus. | OK", Screens.Describe());
            Run("tap OK");

            CoinMode.CoinWorld.IsUnlocked = true;
            // No video was watched, so the tap leaves the level scene unloaded and the mode still
            // available.
            Run("tap CoinMode");
            Assert.False(SceneManager.GetSceneByName(LevelScene.Name).isLoaded);
            Assert.True(CoinMode.IsCoinModeAvailable);

            Run("ad watched");
            Run("tap CoinMode");
            Assert.Equal("Coins1", LevelManager.CurrentLevelController.Level.name);
            bool? started = null;
            // started is nullable so that a missing callback (null) is told apart from a refusal
            // (false); the cooldown is running, so false is expected.
            CoinMode.TryStartCoinMode(success => started = success);
            Assert.False(started);

            // Once the cooldown is over the next level plays, then the first again.
            PlayerPrefsManager.SetObject(CoinMode.TimeStampKey, DateTime.Now.AddSeconds(-1));
            // Moving the timestamp a second into the past ends the cooldown.
            CoinMode.TryStartCoinMode(success => started = success);
            // The level load needs these frames before the controller is read.
            Engine.Run(Commands.FramesPerAction);
            Assert.True(started);
            Assert.Equal("Coins2", LevelManager.CurrentLevelController.Level.name);
            PlayerPrefsManager.SetObject(CoinMode.TimeStampKey, DateTime.Now.AddSeconds(-1));
            // The call without a callback must start the mode as well; after Coins2 the turn wraps
            // back to Coins1.
            CoinMode.TryStartCoinMode();
            Engine.Run(Commands.FramesPerAction);
            Assert.Equal("Coins1", LevelManager.CurrentLevelController.Level.name);
            Assert.Empty(Errors);
        }
    }
}
