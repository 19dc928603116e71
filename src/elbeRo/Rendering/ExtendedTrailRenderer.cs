using System.Collections.Generic;
using elbeRo.General;
using UnityEngine;

namespace elbeRo.Rendering
{
    /// <summary>
    /// A trail that starts a new piece every time emission is switched on, so a gap in the
    /// emission leaves a gap in the trail. The piece being laid is activeTrail; earlier pieces
    /// fade out point by point. Each piece keeps the widths it was started with, and changes to
    /// activeTrail's widths touch only that piece.
    /// </summary>
    [AddComponentMenu("elbeRo/Rendering/Extended Trail Renderer")]
    public class ExtendedTrailRenderer : CachedMonoBehaviour
    {
        public sealed class Trail : TrailPoints
        {
            public float startWidth;
            public float endWidth;
        }

        public float startWidth = 1f;

        public float endWidth;

        public float minVertexDistance = 0.1f;

        public float lifeTime = 0.5f;

        [SerializeField]
        private bool emitting = true;

        private readonly List<Trail> trails = new List<Trail>();

        /// <summary>
        /// The piece being laid, or null while not emitting.
        /// </summary>
        public Trail activeTrail { get; private set; }

        public bool emit
        {
            get { return emitting; }
            set
            {
                emitting = value;
                if (!value)
                {
                    activeTrail = null;
                }
            }
        }

        public IList<Trail> Trails { get { return trails; } }

        /// <summary>
        /// Whether something is being laid or is still to be seen.
        /// </summary>
        public bool IsAlive()
        {
            return emitting || trails.Count > 0;
        }

        /// <summary>
        /// Removes every piece; while emitting, a new piece starts at the current position.
        /// </summary>
        public void Reset()
        {
            Clear();
            if (emitting)
            {
                StartTrail();
            }
        }

        public void Clear()
        {
            trails.Clear();
            activeTrail = null;
        }

        protected virtual void LateUpdate()
        {
            float now = Time.time;
            for (int i = trails.Count - 1; i >= 0; i--)
            {
                trails[i].Expire(now, lifeTime);
                if (trails[i].Count == 0 && trails[i] != activeTrail)
                {
                    trails.RemoveAt(i);
                }
            }

            if (emitting)
            {
                if (activeTrail == null)
                {
                    StartTrail();
                }
                else
                {
                    activeTrail.Add(cachedTransform.position, now, minVertexDistance);
                }
            }
        }

        private void StartTrail()
        {
            activeTrail = new Trail { startWidth = startWidth, endWidth = endWidth };
            activeTrail.Add(cachedTransform.position, Time.time, 0f);
            trails.Add(activeTrail);
        }
    }
}
