using System;
using System.Collections;
using UnityEngine;

namespace elbeRo.Utilities
{
    /// <summary>
    /// Counts a number up (or down) over time for labels: onUpdate gets every new value shown,
    /// the last one being the target. The count runs in real time, so it goes on while the game
    /// is paused. Killing the returned job stops it without onComplete.
    /// </summary>
    public static class CounterUtility
    {
        /// <summary>
        /// Counts at speed units per second after delay seconds. onStart runs when the counting
        /// begins.
        /// </summary>
        public static elbeRo.General.Coroutine StartCountUp(int from, int to, float speed, float delay,
            Action<int> onUpdate, Action onStart = null, Action onComplete = null)
        {
            float duration = speed > 0f ? Mathf.Abs(to - from) / speed : 0f;
            return StartCountUpTime(from, to, duration, delay, onUpdate, onStart, onComplete);
        }

        /// <summary>
        /// Counts from from to to in duration seconds after delay seconds.
        /// </summary>
        public static elbeRo.General.Coroutine StartCountUpTime(int from, int to, float duration, float delay,
            Action<int> onUpdate, Action onStart = null, Action onComplete = null)
        {
            return elbeRo.General.Coroutine.Create(Count(from, to, duration, delay, onUpdate, onStart, onComplete));
        }

        private static IEnumerator Count(int from, int to, float duration, float delay,
            Action<int> onUpdate, Action onStart, Action onComplete)
        {
            if (delay > 0f)
            {
                yield return new WaitForSecondsRealtime(delay);
            }

            if (onStart != null)
            {
                onStart();
            }

            int shown = from;
            for (float elapsed = 0f; elapsed < duration; elapsed += Time.unscaledDeltaTime)
            {
                int value = Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / duration));
                if (value != shown || elapsed == 0f)
                {
                    shown = value;
                    if (onUpdate != null)
                    {
                        onUpdate(value);
                    }
                }
                yield return null;
            }

            if (onUpdate != null)
            {
                onUpdate(to);
            }
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }
}
