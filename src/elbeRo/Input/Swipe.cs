using UnityEngine;

namespace elbeRo.Input
{
    /// <summary>
    /// One finger's swipe, from touching down to lifting. SwipeManager keeps it up to date.
    /// </summary>
    public sealed class Swipe
    {
        public Swipe(int fingerId, Vector2 position, float startTime)
        {
            FingerId = fingerId;
            StartPosition = position;
            Position = position;
            StartTime = startTime;
        }

        public int FingerId { get; private set; }

        public Vector2 StartPosition { get; private set; }

        /// <summary>
        /// The latest screen position.
        /// </summary>
        public Vector2 Position { get; internal set; }

        /// <summary>
        /// Time.time when the finger touched down.
        /// </summary>
        public float StartTime { get; private set; }

        /// <summary>
        /// Seconds since the finger touched down, as of the latest update.
        /// </summary>
        public float Duration { get; internal set; }
    }
}
