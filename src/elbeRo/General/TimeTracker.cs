using System;
using System.Collections;
using UnityEngine;

namespace elbeRo.General
{
    /// <summary>
    /// Counts real time from a start date and raises OnTimerInterval every interval seconds, so
    /// that countdown labels can refresh themselves.
    /// </summary>
    public class TimeTracker
    {
        private readonly Coroutine coroutine;

        public event Action OnTimerInterval;

        public DateTime StartTime { get; private set; }

        public float Interval { get; private set; }

        public TimeTracker(DateTime startTime, float interval = 1f)
        {
            StartTime = startTime;
            Interval = interval;
            coroutine = Coroutine.Create(Tick());
        }

        private IEnumerator Tick()
        {
            while (true)
            {
                yield return new WaitForSecondsRealtime(Interval);
                if (OnTimerInterval != null)
                {
                    OnTimerInterval();
                }
            }
        }
    }
}
