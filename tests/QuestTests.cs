/*
 * Tests missions from the level selection through the mission dialog. The constructor records
 * every QuestFinished event. StartGame boots and closes the first dialog, TapLevel unlocks the
 * earlier Lagoon shows and taps one (which offers a mission), and FinishLevel sends the event a
 * show's end sends, so progress can be driven without playing. Progress counts only succeeded
 * shows. QuestDialog animates the bar and pays each goal's prize, which the tests check through
 * the credits, the costumes and the screens' description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CYVATRA;
using CYVATRA.Events.Level;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Missions;
using CYVATRA.Game.Missions.Events;
using CYVATRA.Game.Missions.Records;
using CYVATRA.Game.Missions.UI;
using CYVATRA.Level;
using CYVATRA.Shop;
using CYVATRA.UI.Effects;
using elbeRo.Database;
using elbeRo.EventSystems;
using Host;
using Host.Assets;
using Host.Scenes;
using UnityEngine.Hosting;
using Xunit;

namespace Tests
{
    public class QuestTests : GameTest
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this list starts empty each time.
        /// </summary>
        private readonly List<QuestRecord> finished = new List<QuestRecord>();

        public QuestTests()
        {
            // Each finished quest is added, so a test can check which quests ended and how many.
            EventSystem.Instance.AddListener<QuestFinished>(e => finished.Add(e.Quest));
        }

        private static void StartGame()
        {
            SceneSetup.Start();
            Engine.Run(3);
            Commands.Run("tap Close");
        }

        /// <summary>
        /// Levels are named "Lagoon" plus their number, e.g. Level(3) reads "Lagoon3".
        /// </summary>
        private static RegularLevelData Level(int id)
        {
            AbstractLevelData level;
            RuntimeDatabaseManager.TryGetAsset("Lagoon" + id, out level);
            return (RegularLevelData)level;
        }

        /// <summary>The player has won the shows before this one and taps it in the level selection.</summary>
        private static void TapLevel(int id)
        {
            // Unlocks levels 2 through id so the chosen show can be tapped; for id 3 that is
            // Lagoon2 and Lagoon3.
            for (int i = 2; i <= id; i++) LevelManager.UnlockLevel(Level(i), false);
            Commands.Run("tap Start");
            Commands.Run("tap Lagoon");
            Commands.Run("tap Lagoon" + id + "Item");
        }

        /// <summary>What the end of a show sends.</summary>
        private static void FinishLevel(int id, bool succeeded)
        {
            // The callback sets the event's level and result; the frame after it lets listeners
            // handle it.
            EventSystem.Instance.SendEvent<LevelCompletedEvent<PlayableLevelData>>(e =>
            {
                e.Level = Level(id);
                e.Succeeded = succeeded;
            });
            Engine.Run(1);
        }

        /// <summary>The player swims through the show's hoops: one to the right, then two on the way back.</summary>
        private static void WinShow()
        {
            Commands.Run("wait 1");
            Commands.Run("swipe 960 280 1500 280");
            Commands.Run("wait 3");
            Commands.Run("swipe 1500 280 960 280");
            Commands.Run("wait 4.5");
        }

        [Fact]
        public void TappingAShowStartsAMissionWhichTheWonShowAdvances()
        {
            StartGame();
            TapLevel(3);
            QuestRecord quest = QuestManager.CurrentQuest;
            Assert.Equal(QuestState.InProgress, quest.QuestState);
            Assert.Equal(QuestAssets.QuestId, quest.Settings.Id);
            Assert.Contains("Mission | Win 3 shows to earn 300 coins! | 00:5", Screens.Describe());
            // The goal row: progress 0, goal 1 paying 50, goal 2, and the main goal at 3 paying
            // 300.
            Assert.Contains(" | 0 | 1 | 50 | 2 | 3 | 300 | Continue", Screens.Describe());

            Commands.Run("tap Continue");
            WinShow();
            Assert.True(LevelManager.CurrentLevelResult.Succeeded);
            Assert.Equal(1, quest.Progress);

            // Retry shows the mission first: the bar moves to 1 of 3 and the first goal pays.
            int coins = LocalPlayer.GetCredits();
            Commands.Run("tap Retry");
            QuestDialog dialog = QuestDialog.Instance;
            // The bar animates up from 0: just after the tap it is between 0.01 and 0.3, and two
            // seconds later it rests at 1/3.
            Assert.InRange(dialog.CurrentProgress, 0.01f, 0.3f);
            Commands.Run("wait 2");
            Assert.Equal(1f / 3f, dialog.CurrentProgress, 3);
            Assert.Equal(coins + 50, LocalPlayer.GetCredits());
            Assert.Contains("Mission | Win 3 shows to earn 300 coins! | 00:5", Screens.Describe());
            Assert.Contains(" | 1 | 1 | 50 | Collected | 2 | 3 | 300 | Continue", Screens.Describe());
            Commands.Run("tap Continue");
            // Continue closes the dialog, and the same quest carries on.
            Assert.False(dialog.IsActive);
            Assert.Same(quest, QuestManager.CurrentQuest);
            Assert.Empty(Errors);
        }

        [Fact]
        public void OnlyWonShowsCountAndReachingTheGoalFinishesTheMission()
        {
            StartGame();
            TapLevel(3);
            QuestRecord quest = QuestManager.CurrentQuest;
            // A failed show leaves progress at 0.
            FinishLevel(3, false);
            Assert.Equal(0, quest.Progress);
            FinishLevel(3, true);
            FinishLevel(3, true);
            Assert.Equal(2, quest.Progress);
            // At 2 of 3 no quest has finished yet.
            Assert.Empty(finished);
            FinishLevel(3, true);

            Assert.Equal(3, quest.Progress);
            Assert.Equal(QuestState.Successful, quest.QuestState);
            Assert.Same(quest, finished.Single());
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheMissionFailsWhenItsTimeIsUp()
        {
            StartGame();
            // The next new quest gets a one-second time limit before TapLevel starts it.
            QuestDatabase.GetNewQuest().Set("timeLimit", 1f);
            TapLevel(3);
            QuestRecord quest = QuestManager.CurrentQuest;
            FinishLevel(3, true);

            // Sleeping 1100 ms of real time and then stepping 1.5 s of engine time puts both
            // clocks past the one-second limit.
            Thread.Sleep(1100);
            Engine.RunSeconds(1.5f);
            Assert.Equal(QuestState.Failed, quest.QuestState);
            Assert.Same(quest, finished.Single());
            Assert.Contains("Time is up!", Screens.Describe());
            FinishLevel(3, true);
            // A show won after the failure adds no progress; it stays at 1.
            Assert.Equal(1, quest.Progress);

            // Showing the mission for the next show starts the next one.
            Commands.Run("tap Continue");
            // Continue on the failed mission clears it, and TryShowNewQuest then starts a
            // different one.
            Assert.Null(QuestManager.CurrentQuest);
            QuestDialog.Instance.TryShowNewQuest();
            Engine.Run(Commands.FramesPerAction);
            Assert.Equal(QuestState.InProgress, QuestManager.CurrentQuestState);
            Assert.NotSame(quest, QuestManager.CurrentQuest);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheDialogAnimatesTheBarAndPaysEachGoalOnce()
        {
            StartGame();
            TapLevel(3);
            Commands.Run("tap Continue");
            int coins = LocalPlayer.GetCredits();
            FinishLevel(3, true);
            FinishLevel(3, true);

            QuestDialog dialog = QuestDialog.Instance;
            dialog.TryShowQuestProgress();
            Engine.Run(20);
            // Twenty frames in, the bar is still partway to its target.
            Assert.InRange(dialog.CurrentProgress, 0.01f, 0.6f);
            Engine.RunSeconds(2.5f);
            Assert.Equal(2f / 3f, dialog.CurrentProgress, 3);
            // 50 coins at the first goal; the random prize at the second is the one costume left
            // to win, which is worn at once.
            Assert.Equal(coins + 50, LocalPlayer.GetCredits());
            // Costume 13 is the prize won at the second goal.
            CostumeItem seal = CostumeDatabase.GetCostumeItem(13);
            Assert.True(seal.IsUnlocked);
            Assert.Same(seal, CostumeManager.CurrentCostume);
            // Splitting on "Collected" counts its occurrences: both goals show as collected.
            Assert.Equal(2, Screens.Describe().Split(new[] { "Collected" }, StringSplitOptions.None).Length - 1);
            Assert.True(QuestManager.CurrentQuest.QuestGoals.All(g => g.PrizeCollected));

            Commands.Run("tap Continue");
            dialog.TryShowQuestProgress();
            Engine.RunSeconds(2.5f);
            // Showing the dialog again with no new progress pays nothing more.
            Assert.Equal(coins + 50, LocalPlayer.GetCredits());
            Commands.Run("tap Continue");

            FinishLevel(3, true);
            dialog.TryShowQuestProgress();
            Engine.RunSeconds(2.5f);
            // The third win reaches the main goal and adds its 300, for 350 in all.
            Assert.Equal(coins + 350, LocalPlayer.GetCredits());
            Assert.Contains("Mission complete!", Screens.Describe());
            Commands.Run("tap Continue");
            Assert.Null(QuestManager.CurrentQuest);

            // The next mission's random prize finds no prize left to win: the fallback coins.
            dialog.TryShowNewQuest();
            Commands.Run("tap Continue");
            FinishLevel(3, true);
            FinishLevel(3, true);
            dialog.TryShowQuestProgress();
            Engine.RunSeconds(2.5f);
            // The new mission's first goal pays 50, and its second pays the fallback 1000 coins.
            Assert.Equal(coins + 350 + 50 + 1000, LocalPlayer.GetCredits());
            Assert.Empty(Errors);
        }

        [Fact]
        public void AMarkersWobbleStartedOverAnEarlierOneLetsTheEarlierReportItsEnd()
        {
            UnityEngine.Transform marker = new UnityEngine.GameObject("GoalMarker").transform;
            bool first = false, second = false;
            // A second wobble on the same marker ends the first, whose callback runs at once; the
            // second's callback only runs after its one-second length has passed.
            marker.WobbleOnce(UnityEngine.Vector3.one, 1f, killed => first = true);
            Engine.Run(2);
            marker.WobbleOnce(UnityEngine.Vector3.one, 1f, killed => second = true);
            Engine.Run(2);
            Assert.True(first);
            Assert.False(second);
            Engine.RunSeconds(1.5f);
            Assert.True(second);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheMissionAndItsGoalsSurviveARestart()
        {
            StartGame();
            TapLevel(3);
            Commands.Run("tap Continue");
            FinishLevel(3, true);
            QuestDialog.Instance.TryShowQuestProgress();
            Engine.RunSeconds(2.5f);
            Commands.Run("tap Continue");
            QuestRecord before = QuestManager.CurrentQuest;

            // After the restart the quest is built from saved data.
            Restart();
            Engine.Run(3);
            QuestRecord after = QuestManager.CurrentQuest;
            Assert.NotSame(before, after);
            // The record is a new object but keeps the same Guid.
            Assert.Equal(before.Guid, after.Guid);
            Assert.Equal(1, after.Progress);
            Assert.Equal(QuestState.InProgress, after.QuestState);
            Assert.Equal(before.TimeLimit, after.TimeLimit);
            // Goals 1 and 2 keep their prizes, Coins and Surprise, and only the first is
            // collected; the main goal stays at 3 paying 300.
            Assert.Equal(new[] { 1, 2 }, after.QuestGoals.Select(g => g.TargetValue));
            Assert.Equal(new[] { "Coins", "Surprise" }, after.QuestGoals.Select(g => g.Prize.Id));
            Assert.Equal(new[] { true, false }, after.QuestGoals.Select(g => g.PrizeCollected));
            Assert.Equal(new[] { 3, 300 }, new[] { after.MainGoal.TargetValue, after.MainGoal.PrizeAmount });

            // It still counts won shows.
            FinishLevel(3, true);
            Assert.Equal(2, QuestManager.CurrentQuest.Progress);
            Assert.Empty(Errors);
        }
    }
}
