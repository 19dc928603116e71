using UnityEngine;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for vectors.
    /// </summary>
    public static class VectorExtensions
    {
        /// <summary>
        /// The direction's angle in radians from the x axis, counter-clockwise, in -PI..PI.
        /// </summary>
        public static float GetAngle(this Vector2 vector)
        {
            return Mathf.Atan2(vector.y, vector.x);
        }
    }
}
