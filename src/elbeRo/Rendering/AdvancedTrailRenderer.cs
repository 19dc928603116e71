using elbeRo.General;
using UnityEngine;

namespace elbeRo.Rendering
{
    /// <summary>
    /// A trail behind its object: while emit is set and the component is enabled, it lays a
    /// point whenever the object has moved minVertexDistance, and every point fades out after
    /// lifeTime seconds. The trail is drawn from startWidth at the object to endWidth at its
    /// oldest point.
    /// </summary>
    [AddComponentMenu("elbeRo/Rendering/Advanced Trail Renderer")]
    public class AdvancedTrailRenderer : CachedMonoBehaviour
    {
        public bool emit = true;

        public float startWidth = 1f;

        public float endWidth;

        public float minVertexDistance = 0.1f;

        public float lifeTime = 1f;

        private readonly TrailPoints points = new TrailPoints();

        public TrailPoints Points { get { return points; } }

        /// <summary>
        /// Starts the trail over at the object's current position.
        /// </summary>
        public void Reset()
        {
            points.Clear();
            if (emit && enabled)
            {
                points.Add(cachedTransform.position, Time.time, 0f);
            }
        }

        /// <summary>
        /// Removes every point.
        /// </summary>
        public void Clear()
        {
            points.Clear();
        }

        protected virtual void LateUpdate()
        {
            points.Expire(Time.time, lifeTime);
            if (emit)
            {
                points.Add(cachedTransform.position, Time.time, minVertexDistance);
            }
        }
    }
}
