using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Rendering
{
    /// <summary>
    /// The points a trail has laid, oldest first, each with the time it was laid.
    /// </summary>
    public class TrailPoints
    {
        private readonly List<Vector3> positions = new List<Vector3>();
        private readonly List<float> times = new List<float>();

        public int Count { get { return positions.Count; } }

        /// <summary>
        /// Lays a point at position unless the last one is closer than minDistance.
        /// </summary>
        public void Add(Vector3 position, float time, float minDistance)
        {
            if (positions.Count > 0 && (position - positions[positions.Count - 1]).sqrMagnitude < minDistance * minDistance)
            {
                return;
            }

            positions.Add(position);
            times.Add(time);
        }

        /// <summary>
        /// Removes the points older than lifeTime seconds.
        /// </summary>
        public void Expire(float now, float lifeTime)
        {
            int old = 0;
            while (old < times.Count && now - times[old] > lifeTime)
            {
                old++;
            }

            positions.RemoveRange(0, old);
            times.RemoveRange(0, old);
        }

        public void Clear()
        {
            positions.Clear();
            times.Clear();
        }
    }
}
