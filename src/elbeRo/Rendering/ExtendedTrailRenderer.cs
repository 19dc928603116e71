using System.Collections.Generic;
using elbeRo.General;
using UnityEngine;

namespace elbeRo.Rendering
{
    /// <summary>
    /// A trail behind a moving object: while emit is on, a point is added whenever the object has
    /// moved minVertexDistance from the last one, and each point fades out lifeTime seconds after
    /// it was added. The trail is alive while it emits or still has points.
    /// </summary>
    [AddComponentMenu("elbeRo/Rendering/ExtendedTrailRenderer")]
    public class ExtendedTrailRenderer : CachedMonoBehaviour
    {
        public bool emit = true;
        public float lifeTime = 1f;
        public float minVertexDistance = 0.1f;

        private struct Point
        {
            public Vector3 position;
            public float time;
        }

        private readonly List<Point> points = new List<Point>();

        /// <summary>
        /// Removes every point at once.
        /// </summary>
        public void Clear()
        {
            points.Clear();
        }

        /// <summary>
        /// Starts the trail afresh at the object's current position.
        /// </summary>
        public void Reset()
        {
            Clear();
        }

        public bool IsAlive()
        {
            return emit || points.Count > 0;
        }

        private void Update()
        {
            points.RemoveAll(point => Time.time - point.time >= lifeTime);
            Vector3 position = cachedTransform.position;
            if (emit && (points.Count == 0 || Vector3.Distance(points[points.Count - 1].position, position) >= minVertexDistance))
            {
                points.Add(new Point { position = position, time = Time.time });
            }
        }
    }
}
