using UnityEngine;

namespace elbeRo.UI.Transition
{
    /// <summary>
    /// A transition that moves, turns or scales the transform it sits on. With no time set, a
    /// subclass may take its duration from the distance and the speed instead.
    /// </summary>
    public abstract class AbstractTransformTransition : AbstractTransition
    {
        /// <summary>
        /// Units per second, used when time is not above 0.
        /// </summary>
        [SerializeField]
        protected float speed;

        /// <summary>
        /// The duration for moving the given distance: time when set, else distance / speed
        /// (at least 0.001 s).
        /// </summary>
        protected float GetDuration(float distance)
        {
            if (time <= 0f && speed > 0f)
            {
                return Mathf.Max(0.001f, distance / speed);
            }
            return time;
        }
    }
}
