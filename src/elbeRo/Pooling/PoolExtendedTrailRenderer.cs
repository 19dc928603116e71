/*
 * Returns root, which defaults to this object, to GameObjectPool once the attached
 * ExtendedTrailRenderer reports no live trail, or after timeOut seconds enabled. A timeOut of zero
 * or less turns the timer off.
 */
using elbeRo.General;
using elbeRo.Rendering;
using UnityEngine;

namespace elbeRo.Pooling
{
    [RequireComponent(typeof(ExtendedTrailRenderer))]
    [AddComponentMenu("elbeRo/Pooling/PoolExtendedTrailRenderer")]
    public class PoolExtendedTrailRenderer : CachedMonoBehaviour
    {
        public GameObject root;
        public float timeOut = -1f;
        private float expiredTime = 0f;

        ExtendedTrailRenderer trailRenderer;

        protected override void Awake()
        {
            base.Awake();

            this.trailRenderer = GetComponent<ExtendedTrailRenderer>();
        }

        /// <summary>
        /// Runs on each reuse when the pool reactivates the object, restarting the timer and
        /// clearing the trail for the new use.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            if (!this.trailRenderer)
            {
                this.trailRenderer = GetComponent<ExtendedTrailRenderer>();
            }
            this.expiredTime = 0f;
            this.trailRenderer.Clear();
            if (!this.root)
            {
                this.root = gameObject;
            }
        }

        void Update()
        {
            if (!this.trailRenderer.IsAlive())
            {
                GameObjectPool.ReturnToPool(this.root);
            }
            else
            {
                if (this.timeOut > 0f)
                {
                    this.expiredTime += Time.deltaTime;
                    if (this.expiredTime >= this.timeOut)
                    {
                        GameObjectPool.ReturnToPool(this.root);
                    }
                }
            }
        }
    }
}
