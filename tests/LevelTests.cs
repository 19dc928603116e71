using System.Collections.Generic;
using System.Linq;
using CYVATRA.Events.Level;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Score;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using CYVATRA.UI;
using CYVATRA.UI.Menu;
using elbeRo.EventSystems;
using elbeRo.UI.Window;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.SceneManagement;
using Xunit;
using Commands = Host.Commands;

namespace Tests
{
    /// <summary>
    /// Playing a regular level from the level selection: the show, its tricksets and objectives,
    /// the score, the HUD, the pause menu and the level-complete menu.
    /// </summary>
    public class LevelTests : GameTest
    {
        private readonly List<LevelCompletedEvent<PlayableLevelData>> completed = new List<LevelCompletedEvent<PlayableLevelData>>();

        private static PlayableLevelController Controller { get { return LevelManager.CurrentLevelController; } }

        private static int Satisfaction { get { return Audience.Instance.Satisfaction; } }

        private static string Screen { get { return Host.Screens.Describe(); } }

        private static void Run(string line)
        {
            Assert.True(Commands.Run(line), line);
        }

        /// <summary>From the start to the Lagoon's level selection, where the level's tile is tapped.</summary>
        private void StartLevel(string item = "Lagoon1Item")
        {
            SceneSetup.Start();
            EventSystem.Instance.AddListener<LevelCompletedEvent<PlayableLevelData>>(e =>
                completed.Add(new LevelCompletedEvent<PlayableLevelData> { Level = e.Level, Succeeded = e.Succeeded }));
            Run("tap Start");
            Run("tap Lagoon");
            Run("tap " + item);
            Run("wait 1");
        }

        /// <summary>The player's dolphin swims into the hoop's trigger.</summary>
        private static void SwimThrough(string hoop)
        {
            Vector3 target = GameObject.Find(hoop + "(Clone)").transform.position;
            Dolphin.Instance.CachedRigidbody.position = target;
            Dolphin.Instance.transform.position = target;
            Engine.Run(2);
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
            Assert.StartsWith("[screen] UIHUDMenu: ", Screen);

            SwimThrough("Hoop1");
            ScoreData score = ScoreManager.GetScore(CYVATRA.LocalPlayer.CurrentPlayerData);
            Assert.Equal(1, score.CurrentCombo);
            Assert.Contains("Hoop | +100", Screen);
            Run("wait 1.5");
            Assert.Equal(100, score.CurrentScore);

            // The first trickset is done within the audience's patience: the audience cheers and
            // the second trickset comes.
            Run("wait 2");
            Assert.Equal(75, Satisfaction);
            Assert.Equal(1, Controller.CurrentTricksetIndex);
            Assert.Equal(2, Controller.CurrentObjectives.ActiveObjectives.Count);

            // Two hoops in a row: a combo worth 100 + 2^1.175 x 100.
            SwimThrough("Hoop2");
            SwimThrough("Hoop3");
            Assert.Equal(2, score.CurrentCombo);
            Run("wait 4");

            PlayableLevelResult result = LevelManager.CurrentLevelResult;
            Assert.Equal(85, Satisfaction);
            Assert.Equal(2, result.NewStars);
            Assert.True(result.Succeeded);
            Assert.Equal(100 + 326 + 5 + 15, result.Score);
            RegularLevelData level = (RegularLevelData)result.Level;
            Assert.Equal(2, level.WonStars);
            Assert.Equal(1, level.NumTries);
            Assert.True(LevelManager.GetNextLevel(level).IsPendingUnlock);
            Assert.Single(completed);
            Assert.True(completed[0].Succeeded);
            Assert.Same(level, completed[0].Level);
            Assert.Null(LevelManager.CurrentLevelController);
            Assert.Null(ShowRuntimeManager.CurrentShowRuntime);
            Assert.StartsWith("[screen] LevelComplete: Show complete | * | * | ", Screen);

            // After the first level of the first world, Proceed goes back to the level selection.
            Run("tap Proceed");
            Run("wait 2");
            Assert.True(SceneManager.GetSceneByName("MainMenu").isLoaded);
            Assert.Equal("LevelSelect", MenuManager.Instance.CurrentMenu.name);
            Assert.Empty(Errors);
        }
    }
}
