using System;
using System.Collections;
using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// A coroutine job that needs no MonoBehaviour of its own: it runs on a hidden runner that
    /// survives scene loads. It can be paused, continued and killed, and reports its end through
    /// OnJobComplete with true when it was killed.
    /// </summary>
    public class Coroutine
    {
        /// <summary>
        /// The hidden component that runs every job.
        /// </summary>
        private sealed class CoroutineRunner : MonoBehaviour
        {
        }

        private static CoroutineRunner s_runner;

        private readonly IEnumerator routine;
        private bool wasKilled;

        /// <summary>
        /// Raised once when the job ends; the argument is true when it was killed.
        /// </summary>
        public event Action<bool> OnJobComplete;

        public bool IsRunning { get; private set; }

        public bool IsPaused { get; private set; }

        /// <summary>
        /// "if (job)" checks that there is a job, as for engine objects.
        /// </summary>
        public static implicit operator bool(Coroutine job)
        {
            return !ReferenceEquals(job, null);
        }

        private static CoroutineRunner Runner
        {
            get
            {
                if (s_runner == null)
                {
                    var go = new GameObject("_Coroutines");
                    go.hideFlags = HideFlags.HideInHierarchy | HideFlags.NotEditable;
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    s_runner = go.AddComponent<CoroutineRunner>();
                }
                return s_runner;
            }
        }

        private Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        /// <summary>
        /// Creates a job for the routine. It starts at once unless shouldStart is false, in which
        /// case Start runs it later.
        /// </summary>
        public static Coroutine Create(IEnumerator routine, bool shouldStart = true, Action<bool> onJobComplete = null)
        {
            var coroutine = new Coroutine(routine);
            if (onJobComplete != null)
            {
                coroutine.OnJobComplete += onJobComplete;
            }
            if (shouldStart)
            {
                coroutine.Start();
            }
            return coroutine;
        }

        /// <summary>
        /// Calls onComplete once the given seconds of game time have passed.
        /// </summary>
        public static Coroutine WaitForSeconds(float seconds, Action onComplete)
        {
            return Create(WaitForSecondsInternal(seconds, onComplete));
        }

        private static IEnumerator WaitForSecondsInternal(float seconds, Action onComplete)
        {
            yield return new WaitForSeconds(seconds);
            if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>
        /// Starts the job; a job that is already running goes on unchanged.
        /// </summary>
        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            IsRunning = true;
            wasKilled = false;
            Runner.StartCoroutine(Run());
        }

        public void Pause()
        {
            IsPaused = true;
        }

        public void Continue()
        {
            IsPaused = false;
        }

        /// <summary>
        /// Stops the job; OnJobComplete is raised with true when the runner next resumes it.
        /// </summary>
        public void KillCoroutine()
        {
            wasKilled = true;
            IsRunning = false;
        }

        private IEnumerator Run()
        {
            while (IsRunning)
            {
                if (IsPaused)
                {
                    yield return null;
                }
                else if (routine.MoveNext())
                {
                    yield return routine.Current;
                }
                else
                {
                    IsRunning = false;
                }
            }

            if (OnJobComplete != null)
            {
                OnJobComplete(wasKilled);
            }
        }
    }
}
