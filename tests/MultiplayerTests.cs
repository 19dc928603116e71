/*
 * Plays multiplayer parties by stepping the engine and watching the show runtime's state names,
 * from Countdown through Race to the end, when the runtime is gone. RunUntil, PlayTrickset and
 * Finish are used in that order: PlayTrickset waits for a trickset's race, checks both spawns by
 * the player's side and may swipe a leap, and Finish returns the level result. Ghost runs are read
 * from and written to JSON files under the persistent data path, so one test records a party and
 * races it from the other side after a Restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CYVATRA;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.Multiplayer;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Multiplayer.Score;
using CYVATRA.Shop;
using CYVATRA.Show;
using Host.Scenes;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Commands = Host.Commands;

namespace Tests
{
    /// <summary>
    /// Parties against a ghost in the multiplayer world: the player (left unless chosen otherwise)
    /// and the ghost each have a hoop per trickset; a leap from the water 2.5 s after a trickset
    /// starts goes through the player's hoop in either trickset.
    /// </summary>
    public class MultiplayerTests : GameTest
    {
        /// <summary>The ghost outlives scene loads: a new game starts without one.</summary>
        public MultiplayerTests()
        {
            GhostManager.UpdateGhostData(null);
        }

        private static Transform DolphinAt { get { return Dolphin.Instance.transform; } }
        private static Transform GhostAt { get { return Ghost.Instance.transform; } }

        private static string State
        {
            get
            {
                ShowRuntime show = ShowRuntimeManager.CurrentShowRuntime;
                // The show check uses Unity's object truth test, so a destroyed runtime counts as
                // none; null then means no show or no state.
                return show && show.Controller.Runtime.State != null ? show.Controller.Runtime.State.UniqueName : null;
            }
        }

        private static void RunUntil(Func<bool> condition)
        {
            // At most 5000 frames; the last check repeats the condition and puts the state name in
            // the failure message when it never held.
            for (int i = 0; i < 5000 && !condition(); i++) Engine.Step();
            Assert.True(condition(), "the show is in " + State);
        }

        /// <summary>Starts the game and taps the multiplayer world.</summary>
        private static void StartParty()
        {
            SceneSetup.Start();
            Commands.Run("tap Close");
            Commands.Run("tap Start");
            Commands.Run("tap Multiplayer");
            RunUntil(() => State == "Countdown");
        }

        /// <summary>
        /// Waits for the trickset to start (both dolphins at their spawns), then leaps if told to,
        /// and returns the time it started.
        /// </summary>
        private static float PlayTrickset(int index, bool leap)
        {
            RunUntil(() => State == "Race" && LevelManager.CurrentLevelController.CurrentTricksetIndex == index);
            float start = Time.time;
            // The spawns mirror each other at height 40: x -15 on the left and 15 on the right,
            // with the ghost on the side opposite the player.
            Near(Utilities.CurrentPlayerSide == Side.Left ? new Vector3(-15f, 40f) : new Vector3(15f, 40f), DolphinAt.position, 1f);
            Near(Utilities.CurrentPlayerSide == Side.Left ? new Vector3(15f, 40f) : new Vector3(-15f, 40f), GhostAt.position, 1f);
            Engine.RunSeconds(2.5f);
            // The swipe goes from screen point (960,100) up to (1100,1000), 2.5 s after the
            // trickset started.
            if (leap) Commands.Run("swipe 960 100 1100 1000");
            return start;
        }

        private static MultiplayerLevelResult Finish()
        {
            RunUntil(() => ShowRuntimeManager.CurrentShowRuntime == null);
            // The cast throws if the level left any other kind of result.
            return (MultiplayerLevelResult)LevelManager.CurrentLevelResult;
        }

        private static void Near(Vector3 expected, Vector3 actual, float distance)
        {
            // Compares the distance in all three axes and puts both vectors in the message.
            Assert.True((expected - actual).magnitude <= distance, "expected about " + expected + ", was " + actual);
        }

        [Fact]
        public void RaceTheGhostThroughBothTricksetsAndWin()
        {
            // Credits are read before the start so the party's coins can be compared.
            int coins = LocalPlayer.GetCredits();
            StartParty();

            // With no recorded ghost the party races Splash on the right in costume 0, so the
            // player is the left player and the ghost the right.
            Assert.Equal("Splash", GhostManager.CurrentGhostData.Username);
            Assert.Equal(Side.Right, GhostManager.CurrentGhostData.Side);
            Assert.Equal(0, Ghost.Instance.Spawner.CurrentCostume.CostumeId);
            Assert.Same(LocalPlayer.CurrentPlayerData, Utilities.LeftPlayer);
            Assert.Same(GhostManager.CurrentGhostPlayerData, Utilities.RightPlayer);
            // The party's countdown, then each trickset's timer.
            float countdown = Time.time;
            RunUntil(() => State == "Trickset");
            // The countdown lasts about 3 s, with 0.05 s either way for frame steps.
            Assert.InRange(Time.time - countdown, 2.95f, 3.05f);
            var timers = new List<int>();
            ((MultiplayerLevelController)LevelManager.CurrentLevelController).OnTricksetTimerStart += timers.Add;

            for (int i = 0; i < 2; i++)
            {
                float start = PlayTrickset(i, true);
                // The ghost is where its recording was 3 s into the trickset.
                RunUntil(() => Time.time - start >= 3f);
                Near(new Vector3(11f, 36f), GhostAt.position, 1f);
            }
            MultiplayerLevelResult result = Finish();

            // Both timers start at 15. Two leaps score 200 against the ghost's 100; the ghost
            // fails with a 50 reward, and the player's 500 coins are added to the credits read at
            // the start.
            Assert.Equal(new[] { 15, 15 }, timers);
            Assert.Equal(MatchResult.Win, result.UserResult);
            Assert.Equal(200, result.LeftPlayerResult.Score);
            Assert.Equal(100, result.RightPlayerResult.Score);
            Assert.Equal(MatchResult.Fail, result.RightPlayerResult.Result);
            Assert.Equal(50, result.RightPlayerResult.CoinReward);
            Assert.Equal(500, result.WonCoins);
            Assert.Equal(coins + 500, LocalPlayer.GetCredits());
            Assert.StartsWith("[screen] LevelComplete", Host.Screens.Describe());
            // Proceed: no promotion this time, so the dress-up menu of the main menu.
            Assert.True(Commands.Run("tap Proceed") && Commands.Run("wait 3"));
            Assert.StartsWith("[screen] DressUpMenu", Host.Screens.Describe());
            Assert.Empty(Errors);
        }

        [Fact]
        public void RecordTheRunAndRaceItLaterFromTheOtherSide()
        {
            StartParty();
            float start = PlayTrickset(0, true);
            // The index under which this trickset is stored; the replay looks up the recorded
            // points by the same index.
            int leapt = ((MultiplayerLevelController)LevelManager.CurrentLevelController).GetOrderedIndex();
            RunUntil(() => Time.time - start >= 3f);
            Vector3 leap = DolphinAt.position;
            PlayTrickset(1, false);
            // One leap ties the ghost's 100, a draw.
            Assert.Equal(MatchResult.Draw, Finish().UserResult);

            // The recording file is named by the party, the player's side and the user name.
            string file = Path.Combine(Application.persistentDataPath, "Ghosts", "Ghost_Party_Left_" + Utilities.Username + ".json");
            GhostData recorded = JsonConvert.DeserializeObject<GhostData>(File.ReadAllText(file));
            Assert.Equal(0, recorded.CostumeId);
            Assert.Equal(1f, recorded.Speed);
            Assert.Equal(1f, recorded.AirTime);
            Assert.Equal(Side.Left, recorded.Side);
            Assert.Equal(Settings.Version, recorded.MultiplayerVersion);
            Assert.NotNull(recorded.Equip);
            Assert.Equal(100, recorded.Score);
            Assert.Equal(2, recorded.TricksetData.Count);
            // Every recorded trickset begins at the left spawn.
            Assert.All(recorded.TricksetData, trickset => Near(new Vector3(-15f, 40f), trickset.TimePoints[0].Position, 0.5f));

            // The player swims on the right now (the developer console's Multiplayer page sets it).
            Restart();
            Utilities.CurrentPlayerSide = Side.Right;
            Commands.Run("tap Start");
            Commands.Run("tap Multiplayer");
            RunUntil(() => State == "Countdown");
            // The recorded run is now the ghost, on the left, opposite the player.
            Assert.Equal(Utilities.Username, GhostManager.CurrentGhostData.Username);
            Assert.Equal(Side.Left, GhostManager.CurrentGhostData.Side);

            start = PlayTrickset(0, false);
            int recording = ((MultiplayerLevelController)LevelManager.CurrentLevelController).GetOrderedIndex();
            RunUntil(() => Time.time - start >= 3f);
            // The ghost replays the recorded run: the trickset the player leapt in has it leaping too.
            TimePoint point = recorded.TricksetData[recording].TimePoints.Find(p => p.Time >= 3f);
            Near(point.Position, GhostAt.position, 1f);
            // Only when this is the trickset the player leapt in must the ghost also match the
            // leap's position.
            if (recording == leapt) Near(leap, GhostAt.position, 1f);

            MultiplayerLevelResult result = Finish();
            // The ghost's 100 beats the player's 0: the player fails and still wins 50 coins.
            Assert.Equal(MatchResult.Fail, result.UserResult);
            Assert.Equal(MatchResult.Win, result.LeftPlayerResult.Result);
            Assert.Equal(100, result.LeftPlayerResult.Score);
            Assert.Equal(50, result.WonCoins);
            Assert.Empty(Errors);
        }

        [Fact]
        public void WithGhostsOffADummyHangsAtItsSpawnAndNoPointsAreADraw()
        {
            int coins = LocalPlayer.GetCredits();
            SceneSetup.Start();
            // Ghosts are turned off after the start but before the party, which then races a
            // dummy.
            Utilities.GhostEnabled = false;
            Commands.Run("tap Close");
            Commands.Run("tap Start");
            Commands.Run("tap Multiplayer");
            RunUntil(() => State == "Countdown");

            Assert.Equal("<Dummy>", GhostManager.CurrentGhostData.Username);
            // The dummy wears costume 2 and does not move: 2 s later it is within 0.1 of the right
            // spawn.
            Assert.Equal(2, Ghost.Instance.Spawner.CurrentCostume.CostumeId);
            PlayTrickset(0, false);
            Engine.RunSeconds(2f);
            Near(new Vector3(15f, 40f), GhostAt.position, 0.1f);

            MultiplayerLevelResult result = Finish();
            // Neither side scores, a draw paying 200 coins.
            Assert.Equal(MatchResult.Draw, result.UserResult);
            Assert.Equal(200, result.WonCoins);
            Assert.Equal(coins + 200, LocalPlayer.GetCredits());
        }

        /// <summary>
        /// The ghost has speed 2: the dolphin (speed 1) is pushed away from it; the orca (speed 2)
        /// is as fast, so the ghost is pushed off its path.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void TheSlowerDolphinBouncesOffTheOther(int costume)
        {
            SceneSetup.Start();
            // The costume sets the player's speed, logged as costume + 1: 1 for costume 0, 2 for
            // costume 1.
            CostumeManager.SetCostume(costume);
            Commands.Run("tap Close");
            Commands.Run("tap Start");
            Commands.Run("tap Multiplayer");
            PlayTrickset(0, false);

            // The player is put 1.5 units left of the ghost so that they collide within two
            // frames.
            Dolphin.Instance.CachedRigidbody.position = GhostAt.position + new Vector3(-1.5f, 0f, 0f);
            Engine.Run(2);

            // The slower body is pushed along x: the player to the left (below -5) for costume 0,
            // the ghost to the right (above 5) for costume 1, and the pushed body stays
            // non-kinematic.
            Rigidbody pushed = costume == 0 ? Dolphin.Instance.CachedRigidbody : Ghost.Instance.CachedRigidbody;
            Assert.True(costume == 0 ? pushed.velocity.x < -5f : pushed.velocity.x > 5f, "velocity " + pushed.velocity);
            Assert.False(pushed.isKinematic);
            Assert.Contains("Ghost (Speed: 2) bounced into Dolphin (Speed: " + (costume + 1) + ")", Log.ToString());
            Assert.Empty(Errors);
        }

        [Fact]
        public void AGhostOfAnotherVersionIsNotRaced()
        {
            // A ghost file one version ahead is written where ghosts are read; the party logs its
            // version and races Splash instead.
            var old = new GhostData { Side = Side.Right, Username = "Old", MultiplayerVersion = Settings.Version + 1 };
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Ghosts"));
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "Ghosts", "Ghost_Old.json"), JsonConvert.SerializeObject(old));

            StartParty();

            Assert.Equal("Splash", GhostManager.CurrentGhostData.Username);
            Assert.Contains("Ghost data Ghost_Old has version " + (Settings.Version + 1), Log.ToString());
        }
    }
}
