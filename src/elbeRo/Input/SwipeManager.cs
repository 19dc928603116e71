using System;
using System.Collections.Generic;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.Input
{
    /// <summary>
    /// Turns touches (and the mouse, see InputHelper) into swipes, one per finger, and announces
    /// their start, every update and their end. It creates itself when first used.
    /// </summary>
    [AddComponentMenu("elbeRo/Input/Swipe Manager")]
    public sealed class SwipeManager : AutoCreatedMonoBehaviourSingleton<SwipeManager>
    {
        public event Action<Swipe> OnSwipeStart;
        public event Action<Swipe> OnSwipeUpdate;
        public event Action<Swipe> OnSwipeEnd;

        private readonly List<Swipe> swipes = new List<Swipe>();

        /// <summary>
        /// Fingers that were down at the last Reset; they start a swipe only after lifting.
        /// </summary>
        private readonly HashSet<int> ignoredFingers = new HashSet<int>();

        private int lastFrame = -1;

        /// <summary>
        /// The running swipes, in the order they started.
        /// </summary>
        public static IEnumerable<Swipe> Swipes
        {
            get
            {
                SwipeManager manager = Instance;
                if (!manager)
                {
                    return new Swipe[0];
                }

                manager.Track();
                return manager.swipes.ToArray();
            }
        }

        /// <summary>
        /// The running swipe of the finger, or null.
        /// </summary>
        public static Swipe GetSwipe(int fingerId)
        {
            SwipeManager manager = Instance;
            if (!manager)
            {
                return null;
            }

            manager.Track();
            return manager.swipes.Find(s => s.FingerId == fingerId);
        }

        /// <summary>
        /// Drops the running swipes without ending them; the fingers still down are ignored until
        /// they lift.
        /// </summary>
        public static void Reset()
        {
            SwipeManager manager = Instance;
            if (!manager)
            {
                return;
            }

            foreach (Swipe swipe in manager.swipes)
            {
                manager.ignoredFingers.Add(swipe.FingerId);
            }
            manager.swipes.Clear();
        }

        private void Update()
        {
            Track();
        }

        /// <summary>
        /// Runs once per frame, from Update or from the first reader of the frame, whichever
        /// comes first.
        /// </summary>
        private void Track()
        {
            if (lastFrame == Time.frameCount)
            {
                return;
            }
            lastFrame = Time.frameCount;

            List<Touch> touches = InputHelper.GetTouches();
            for (int i = 0; i < touches.Count; i++)
            {
                Touch touch = touches[i];
                Swipe swipe = swipes.Find(s => s.FingerId == touch.fingerId);
                bool lifted = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;

                if (ignoredFingers.Contains(touch.fingerId))
                {
                    if (lifted)
                    {
                        ignoredFingers.Remove(touch.fingerId);
                    }
                    continue;
                }

                if (swipe == null)
                {
                    if (lifted)
                    {
                        continue;
                    }

                    swipe = new Swipe(touch.fingerId, touch.position, Time.time);
                    swipes.Add(swipe);
                    Raise(OnSwipeStart, swipe);
                    continue;
                }

                swipe.Position = touch.position;
                swipe.Duration = Time.time - swipe.StartTime;

                if (lifted)
                {
                    swipes.Remove(swipe);
                    Raise(OnSwipeEnd, swipe);
                }
                else
                {
                    Raise(OnSwipeUpdate, swipe);
                }
            }

            // A finger that vanished without an Ended phase ends its swipe too.
            for (int i = swipes.Count - 1; i >= 0; i--)
            {
                Swipe swipe = swipes[i];
                if (!touches.Exists(t => t.fingerId == swipe.FingerId))
                {
                    swipes.RemoveAt(i);
                    Raise(OnSwipeEnd, swipe);
                }
            }
            ignoredFingers.RemoveWhere(id => !touches.Exists(t => t.fingerId == id));
        }

        private static void Raise(Action<Swipe> handler, Swipe swipe)
        {
            if (handler != null)
            {
                handler(swipe);
            }
        }
    }
}
