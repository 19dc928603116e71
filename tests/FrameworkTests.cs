/*
 * Tests the shared game framework: a singleton that keeps one instance across scene loads, the
 * game-wide pause flag, and the Coroutine job wrapper with nested routines, timed waits, pausing,
 * killing and a completion callback. Time moves only through Engine.Run frame counts or
 * Engine.RunSeconds, so each assertion reads the state after a known amount of updating.
 */
using System.Collections;
using System.Collections.Generic;
using elbeRo.Singleton;
using Host.Scenes;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;
using Coroutine = elbeRo.General.Coroutine;

namespace Tests
{
    public class FrameworkTests : GameTest
    {
        [Fact]
        public void SecondSingletonRemovesItselfAndTheFirstSurvivesSceneLoads()
        {
            SceneSetup.Start();
            // Instance is read only after two frames, so the first object has had its updates
            // before a second copy appears.
            Engine.Run(2);
            OBBDownloader first = MonoBehaviourSingleton<OBBDownloader>.Instance;

            var second = SceneSetup.Create<OBBDownloader>("Second");
            Engine.Run(1);

            // Assert.False on a Unity object uses its bool conversion, which is false once the
            // object is destroyed, so this checks that the second copy removed itself.
            Assert.False(second);
            Assert.Same(first, MonoBehaviourSingleton<OBBDownloader>.Instance);
            // Loading another scene destroys ordinary scene objects, so first still being true
            // afterwards shows that the singleton was kept.
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
            Engine.Run(2);
            Assert.True(first);
        }

        [Fact]
        public void PausedGameStopsUpDownMover()
        {
            var mover = SceneSetup.Create<UpDownMover>("Mover").Set("speedVector", new Vector3(0f, 1f, 0f)).Set("maxHeight", 10f);
            Engine.Run(5);
            float moving = mover.transform.localPosition.y;
            // Paused is a static flag, so it is set back at the end and later tests start
            // unpaused.
            CYVATRAGame.Paused = true;
            Engine.Run(5);
            // moving > 0 proves the mover rose in the first five frames, so an unchanged height
            // afterwards comes from the pause and not from a mover that never moved.
            Assert.True(moving > 0f);
            Assert.Equal(moving, mover.transform.localPosition.y);
            CYVATRAGame.Paused = false;
        }

        private static IEnumerator Steps(List<string> log)
        {
            log.Add("start");
            // Yielding an IEnumerator makes the job run Inner to its end before resuming here.
            yield return Inner(log);
            log.Add("after inner");
            yield return new WaitForSeconds(1f);
            log.Add("end");
        }

        private static IEnumerator Inner(List<string> log)
        {
            yield return null;
            log.Add("inner");
        }

        [Fact]
        public void CoroutineJobWaitsRunsNestedRoutinesAndReportsItsEnd()
        {
            var log = new List<string>();
            bool? killed = null;
            Coroutine job = Coroutine.Create(Steps(log));
            job.OnJobComplete += wasKilled => killed = wasKilled;

            // "start" is already logged right after Create, before any frame, so the first step
            // runs at once.
            Assert.Equal(new[] { "start" }, log);
            // Two frames cover Inner's yield null and the step back into Steps.
            Engine.Run(2);
            Assert.Equal(new[] { "start", "inner", "after inner" }, log);
            // 1.1 seconds outlasts the one-second wait in Steps, with a margin for frame timing.
            Engine.RunSeconds(1.1f);
            Assert.Equal("end", log[log.Count - 1]);
            // killed began as null, so false means OnJobComplete fired and reported an end without
            // a kill.
            Assert.False(killed);
            Assert.False(job.IsRunning);
        }

        [Fact]
        public void KilledOrPausedJobStopsAndWaitForSecondsCallsBackOnce()
        {
            int calls = 0;
            Coroutine waiting = Coroutine.WaitForSeconds(0.5f, () => calls++);
            var log = new List<string>();
            bool? killed = null;
            Coroutine job = Coroutine.Create(Steps(log), true, wasKilled => killed = wasKilled);

            // The wait is paused for a full second, twice its 0.5 s, and the callback must not
            // have run; once continued, it fires exactly once in the next two seconds.
            waiting.Pause();
            Engine.RunSeconds(1f);
            Assert.Equal(0, calls);
            waiting.Continue();
            // Killed before the one-second wait in Steps ends, the job never logs "end" and its
            // handler receives true.
            job.KillCoroutine();
            Engine.RunSeconds(2f);

            Assert.Equal(1, calls);
            Assert.True(killed);
            Assert.DoesNotContain("end", log);
        }
    }
}
