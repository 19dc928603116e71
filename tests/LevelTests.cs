using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using CYVATRA.Events.Level;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Score;
using CYVATRA.Show;
using CYVATRA.UI;
using CYVATRA.UI.Score;
using elbeRo.Audio;
using elbeRo.EventSystems;
using elbeRo.Platform;
using elbeRo.UI.Window;
using Host.Scenes;
using SpilGames.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Commands = Host.Commands;

namespace Tests
{
    /// <summary>
    /// Playing a regular level from the level selection: the show, its tricksets and objectives,
    /// the score, the HUD, the pause menu and the level-complete menu. Every level has two
    /// tricksets: a hoop to the dolphin's right, then two hoops in a row on the way back.
    /// </summary>
    public class LevelTests : GameTest
    {
        private const string SwimRight = "swipe 960 280 1500 280";
        private const string SwimLeft = "swipe 1500 280 960 280";

        private readonly List<bool> completed = new List<bool>();

        private static PlayableLevelController Controller { get { return LevelManager.CurrentLevelController; } }

        private static int Satisfaction { get { return Audience.Instance.Satisfaction; } }

        private static ScoreData Score { get { return ScoreManager.GetScore(CYVATRA.LocalPlayer.CurrentPlayerData); } }

        private static string Shown { get { return Host.Screens.Describe(); } }

        private static void Run(string line)
        {
            Assert.True(Commands.Run(line), line);
        }

        private static string Text(string label)
        {
            return GameObject.Find(label).GetComponent<UILabel>().text;
        }

        /// <summary>From the start to the Lagoon's level selection, where the first level's tile is tapped.</summary>
        private void StartLevel()
        {
            SceneSetup.Start();
            EventSystem.Instance.AddListener<LevelCompletedEvent<PlayableLevelData>>(e => completed.Add(e.Succeeded));
            Run("tap Close");
            Run("tap Start");
            Run("tap Lagoon");
            Run("tap Lagoon1Item");
            Run("wait 1");
        }

        [Fact]
        public void PlayingALevelScoresItsTricksetsAndEndsWithTheResult()
        {
            StartLevel();
            Assert.Equal(LevelScene.Name, SceneManager.GetActiveScene().name);
            Assert.NotNull(GameObject.Find("LagoonArena(Clone)"));
            Assert.Equal(65, Satisfaction);
            Assert.Equal(0, Controller.CurrentTricksetIndex);
            Assert.Single(Controller.CurrentObjectives.ActiveObjectives);
            Assert.Equal("UIHUDMenu", MenuManager.Instance.CurrentMenu.name);

            Run(SwimRight);
            Run("wait 0.5");
            Assert.Equal(1, Score.CurrentCombo);
            Assert.Equal(0, Score.CurrentScore);
            Run("wait 1");
            Assert.Equal(100, Score.CurrentScore);

            // The first trickset took less than the audience's patience: it cheers (Perfect, +10)
            // and the next trickset comes.
            Run("wait 1.5");
            Assert.Equal(75, Satisfaction);
            Assert.Equal(1, Controller.CurrentTricksetIndex);
            Assert.Equal(2, Controller.CurrentObjectives.ActiveObjectives.Count);

            // Two hoops in a row make a combo worth 100 + 2^1.175 x 100.
            Run(SwimLeft);
            Run("wait 1");
            Assert.Equal(2, Score.CurrentCombo);
            Run("wait 1.5");

            PlayableLevelResult result = LevelManager.CurrentLevelResult;
            Assert.Equal(85, Satisfaction);
            Assert.Equal(426, Score.CurrentScore);
            Assert.Equal(2, result.NewStars);
            Assert.True(result.Succeeded);
            Assert.Equal(426 + 5 + 15, result.Score);
            var level = (RegularLevelData)result.Level;
            Assert.Equal("Lagoon1", level.name);
            Assert.Equal(2, level.WonStars);
            Assert.Equal(1, level.NumTries);
            Assert.True(LevelManager.GetNextLevel(level).IsPendingUnlock);
            Assert.Equal(new[] { true }, completed);
            Assert.Null(LevelManager.CurrentLevelController);
            Assert.Null(ShowRuntimeManager.CurrentShowRuntime);
            Run("wait 2");
            Assert.StartsWith("[screen] LevelComplete: ", Shown);
            Assert.Contains("Show complete | * | * | ", Shown);

            // After the first level of the first world, Proceed goes back to the level selection.
            Run("tap Proceed");
            Run("wait 2");
            Assert.True(SceneManager.GetSceneByName("MainMenu").isLoaded);
            Assert.Equal("LevelSelect", MenuManager.Instance.CurrentMenu.name);

            // The next level is open now.
            Run("tap Lagoon2Item");
            Run("wait 1");
            Assert.Equal(2, Controller.Level.LevelId);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheRemoteAudienceTimeReadsTheSameOnAPhoneInGerman()
        {
            StartLevel();
            Directory.CreateDirectory(Path.GetDirectoryName(Spil.ConfigPath));
            File.WriteAllText(Spil.ConfigPath, "{ \"cooldown_world_1\": \"7.5\" }");
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(7.5f, Controller.Level.AudienceTimeBonus);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void HudShowsTheTargetsTheBonusMessageTheScoreAndTheAudienceBonus()
        {
            StartLevel();
            UILabel audienceBonus = GameObject.Find("AudienceBonus").GetComponent<UILabel>();
            Transform hoop = GameObject.Find("Hoop1(Clone)").transform;
            UITargetIndicator[] indicators = GameObject.Find("Targets").GetComponentsInChildren<UITargetIndicator>();
            Assert.Single(indicators);
            Assert.Same(hoop, indicators[0].Target);

            Run(SwimRight);
            Run("wait 0.8");
            Assert.Single(Object.FindObjectsOfType<ScoreMessageCYVATRA>());
            Assert.Contains("0 | Hoop | +100 | 1X", Shown);

            // The combo is banked a second after the bonus; the message goes and the score counts up.
            Run("wait 0.8");
            int shown = int.Parse(Text("ScoreLabel"));
            Assert.InRange(shown, 1, 99);
            Run("wait 0.5");
            Assert.Equal("100", Text("ScoreLabel"));
            Assert.Empty(Object.FindObjectsOfType<ScoreMessageCYVATRA>());
            Assert.False(indicators[0].gameObject.activeInHierarchy);

            // The next trickset's two hoops get theirs.
            Run("wait 1");
            indicators = GameObject.Find("Targets").GetComponentsInChildren<UITargetIndicator>();
            Assert.Equal(new[] { "Hoop2(Clone)", "Hoop3(Clone)" }, indicators.Select(i => i.Target.name).OrderBy(n => n));

            // When the show ends, the audience bonus counts up to the satisfaction (times 100).
            Run(SwimLeft);
            Run("wait 3");
            Assert.Equal("0", audienceBonus.text);
            Run("wait 2.5");
            Assert.InRange(int.Parse(audienceBonus.text), 100, 8400);
            Run("wait 2");
            Assert.Equal("8500", audienceBonus.text);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheShowsSoundsPlayByNameThroughAnAudioSourceAtTheSfxVolume()
        {
            StartLevel();
            AudioManager.SetVolume(AudioManager.sfxCategoryId, 0.5f);
            Run(SwimRight);
            Run("wait 3");
            Run(SwimLeft);
            Run("wait 5.5");

            // The audience bonus counts up with the "score" sound.
            GameObject score = GameObject.Find("Audio: score");
            Assert.Equal(AudioManager.sfxCategoryId, score.GetComponent<AudioObjectComponent>().AudioObject.Category);
            Assert.True(score.GetComponent<AudioSource>().isPlaying);
            Assert.Equal(0.5f, score.GetComponent<AudioSource>().volume, 3);
            Assert.DoesNotContain("no audio object named", Log.ToString());
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheScoreDisplayCountsUpAgainInARetriedShow()
        {
            // The show's last bonus message goes back to the pool after the HUD has gone; the
            // retried show reuses it.
            StartLevel();
            Run(SwimRight);
            Run("wait 3");
            Run(SwimLeft);
            Run("wait 4.5");
            Run("tap Retry");
            Run("wait 8");
            Run(SwimRight);
            Run("wait 2.1");
            Assert.Equal("100", Text("ScoreLabel"));
            Assert.Empty(Object.FindObjectsOfType<ScoreMessageCYVATRA>());
            Assert.Empty(Errors);
        }

        [Fact]
        public void PauseFreezesTheShowAndContinueRetryAndMainMenuLeaveIt()
        {
            StartLevel();
            Run(SwimRight);
            Rigidbody body = Dolphin.Instance.CachedRigidbody;
            Vector3 velocity = body.velocity;
            Assert.True(velocity.x > 5f);

            Run("tap PauseButton");
            Assert.Equal("PauseMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.True(CYVATRAGame.Paused);
            Assert.True(body.isKinematic);
            Assert.Equal(Vector3.zero, body.velocity);

            // Paused time doesn't count against the audience: after half a minute the trickset
            // is still played within its patience.
            Run("wait 30");
            Assert.Equal(0, Controller.CurrentTricksetIndex);
            Run("tap Continue");
            Assert.Equal("UIHUDMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.False(CYVATRAGame.Paused);
            Assert.False(body.isKinematic);
            Run("wait 3");
            Assert.Equal(75, Satisfaction);
            Assert.Equal(1, Controller.CurrentTricksetIndex);

            // Retry starts the level again from zero.
            Run("tap PauseButton");
            Run("tap Retry");
            Run("wait 1");
            Assert.False(CYVATRAGame.Paused);
            Assert.Equal("UIHUDMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.Equal(0, Controller.CurrentTricksetIndex);
            Assert.Equal(0, Score.CurrentScore);
            Assert.Equal(65, Satisfaction);

            // The app coming back from the background pauses too; Main menu leaves the level.
            Run("app pause");
            Run("app resume");
            Assert.Equal("PauseMenu", MenuManager.Instance.CurrentMenu.name);
            Run("tap Main menu");
            Run("wait 2");
            Assert.False(CYVATRAGame.Paused);
            Assert.Null(ShowRuntimeManager.CurrentShowRuntime);
            Assert.True(SceneManager.GetSceneByName("MainMenu").isLoaded);
            Assert.Equal("MainMenu", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(completed);
            Assert.Empty(Errors);
        }

        [Fact]
        public void AShowTheAudienceLeavesFailsWithoutStarsOrUnlockAndTheCoinDoublerDoublesTheScore()
        {
            StartLevel();
            CYVATRA.Platform.IAP.IAPManager.HasCoinDoubler = true;
            Run("wait 26");
            Run(SwimRight);
            Run("wait 3");
            Assert.Equal(55, Satisfaction);
            Run("wait 26");
            Run(SwimLeft);
            Run("wait 3");

            PlayableLevelResult result = LevelManager.CurrentLevelResult;
            Assert.Equal(45, Satisfaction);
            Assert.False(result.Succeeded);
            Assert.Equal(0, result.NewStars);
            Assert.Equal(2 * 426, result.Score);
            Assert.Equal(new[] { false }, completed);
            Assert.Equal(0, ((RegularLevelData)result.Level).WonStars);
            Assert.False(LevelManager.GetNextLevel(result.Level).IsPendingUnlock);
            Assert.Equal(1, PlayerPrefsManager.GetInt("LevelFailedPowerUp", 0));
            Run("wait 2");
            Assert.DoesNotContain("*", Shown);

            // Retry plays it again (after the power-up offer a show below three stars brings).
            Run("tap Retry");
            Run("wait 5");
            Assert.Equal(0, Controller.CurrentTricksetIndex);
            Assert.Equal(65, Satisfaction);
            Assert.Empty(Errors);
        }
    }
}
