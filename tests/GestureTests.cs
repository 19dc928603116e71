using System.Linq;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Score;
using CYVATRA.Show;
using Host.Scenes;
using UnityEngine;
using Xunit;
using Commands = Host.Commands;

namespace Tests
{
    /// <summary>
    /// The tutorial in the Lagoon's first show (GestureAction and its two TriggerIndicators to
    /// the dolphin's right) and the gesture trick opening the Harbour's first show (GMGTrickset:
    /// a line, then a circle, traced on the GestureBoard at the screen's centre).
    /// </summary>
    public class GestureTests : GameTest
    {
        private const string Line = "trace 660 540 960 540 1260 540";
        private const string Circle = "trace 1141 540 1088 668 960 721 832 668 779 540 832 412 960 359 1088 412 1141 540";

        private static int Score { get { return ScoreManager.GetScore(CYVATRA.LocalPlayer.CurrentPlayerData).CurrentScore; } }

        private static PlayableLevelController Controller { get { return LevelManager.CurrentLevelController; } }

        private static bool InputSuccessful { get { return ShowRuntimeManager.CurrentShowRuntime.Controller.GetBool("InputSuccessful"); } }

        private static bool SuccessSounds { get { return GameObject.Find("OneShot: tutorial_success") != null; } }

        private static void StartTutorial()
        {
            SceneSetup.Start();
            Run("tap Close");
            Run("tap Start");
            Run("tap Lagoon");
            Run("tap Lagoon1Item");
            Run("wait 1");
        }

        /// <summary>A saved game where the Lagoon's last show has a star: the Harbour opens and its first show is played.</summary>
        private static void StartGestureShow()
        {
            SceneSetup.Start();
            Run("tap Close");
            LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 3).WonStars = 1;
            LevelDatabase.GetAllLevel<RegularLevelData>().Single(l => l.LevelId == 4).IsUnlocked = true;
            Run("tap Start");
            Run("wait 3");
            Run("tap Harbour");
            Run("tap Harbour1Item");
            // The third show offers the mission first.
            Run("tap Continue");
            Run("wait 2");
        }

        [Fact]
        public void TutorialSwipeThroughTheSpotsInOrderSetsInputSuccessfulAndPlaysItsSound()
        {
            StartTutorial();
            Assert.False(InputSuccessful);

            Run("swipe 960 280 1500 280");
            Assert.True(InputSuccessful);
            Assert.True(SuccessSounds);
            Assert.Contains("[tutorial] InputSuccessful", Host.Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void TutorialWantsBothSpotsInOrderInOneSwipeAndAsksOnce()
        {
            StartTutorial();
            // Right to left: the spots fire in the wrong order.
            Run("swipe 1500 280 960 280");
            // Each spot alone: a failed swipe clears them, so the next one starts over.
            Run("swipe 960 280 1100 280");
            Run("swipe 1120 280 1300 280");
            Assert.False(InputSuccessful);
            Assert.False(SuccessSounds);

            Run("swipe 960 280 1500 280");
            Assert.True(InputSuccessful);
            Run("wait 1.5");
            Assert.False(SuccessSounds);

            // Its only gesture is done: another swipe asks for nothing more.
            Run("swipe 960 280 1500 280");
            Assert.False(SuccessSounds);
            Assert.Empty(Errors);
        }

        [Fact]
        public void TheShowGoesPastTheTutorialOnlyOnceItsSwipeSucceeded()
        {
            StartTutorial();
            // Only the first spot: the hoop is done, but the show waits at the tutorial.
            Run("swipe 960 280 1100 280");
            Run("wait 5");
            Assert.True(Controller.CurrentTricksetFinished);
            Assert.Equal(0, Controller.CurrentTricksetIndex);

            Run("swipe 960 280 1500 280");
            Run("wait 4");
            Assert.Equal(1, Controller.CurrentTricksetIndex);
            Assert.Empty(Errors);
        }

        [Fact]
        public void GestureTrickScoresEachPointAndADancePerShapeThenCompletes()
        {
            StartGestureShow();
            var trickset = (GMGTrickset)Controller.CurrentTrickset;
            Assert.Equal(0, Controller.CurrentTricksetIndex);
            Assert.True(Dolphin.Instance.CachedRigidbody.isKinematic);
            Assert.Equal(10, trickset.board.CurrentShape.points.Length);
            Assert.Contains("[gesture] trace (660, 540) (727, 540) (793, 540)", Host.Screens.Describe());

            // Each point the finger passes flies to the score: 10 points, then the backflip's 100.
            Run(Line);
            Run("wait 8");
            Assert.Equal(110, Score);
            Assert.Equal(16, trickset.board.CurrentShape.points.Length);

            Run(Circle);
            Run("wait 10");
            Assert.Equal(226, Score);
            // Done within the board's 5 seconds of grace: Perfect, +10 for the audience.
            Assert.Equal(0f, trickset.board.ExpiredTime);
            Assert.Equal(75, Audience.Instance.Satisfaction);
            Assert.Equal(1, Controller.CurrentTricksetIndex);
            Assert.False(Dolphin.Instance.CachedRigidbody.isKinematic);
            Assert.Empty(Errors);
        }

        [Fact]
        public void HalfAShapeScoresItsPointsButNoDance()
        {
            StartGestureShow();
            Run("trace 660 540 960 540");
            Run("wait 8");
            // The six points up to the centre (the last just past it, in the finger's reach).
            Assert.Equal(6, Score);
            Assert.Equal(10, ((GMGTrickset)Controller.CurrentTrickset).board.CurrentShape.points.Length);

            // The rest of the line ends the shape.
            Run("trace 1000 540 1260 540");
            Run("wait 8");
            Assert.Equal(110, Score);
            Assert.Equal(16, ((GMGTrickset)Controller.CurrentTrickset).board.CurrentShape.points.Length);
        }

        [Fact]
        public void SlowTracingMakesTheAudienceLeave()
        {
            StartGestureShow();
            // About 4 seconds before each shape: 12.2 seconds on the board's clock, 7.2 past its
            // grace, over the 7 mark: the first where the audience leaves (-2).
            Run("wait 4");
            Run(Line);
            Run("wait 8");
            Run("wait 4.2");
            Run(Circle);
            var trickset = (GMGTrickset)Controller.CurrentTrickset;
            Assert.InRange(trickset.board.ExpiredTime, 7.1f, 7.3f);
            Run("wait 10");
            Assert.Equal(1, Controller.CurrentTricksetIndex);
            Assert.Equal(63, Audience.Instance.Satisfaction);
        }
    }
}
