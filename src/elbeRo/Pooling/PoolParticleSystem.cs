/*
 * Returns a pooled particle effect to GameObjectPool once its particles are dead (autoDestroy),
 * once timeOut seconds have passed while it is enabled, or at the end of the frame after something
 * other than the pool disables it. When the pool takes it back, the OnReturnedToPool message stops
 * and clears the system and restores the emission and loop settings recorded in Awake. isInPool
 * tells the disable path whether the pool itself caused the deactivation: OnReturnedToPool sets
 * it, and Awake, which the pool re-broadcasts on every reuse, clears it.
 */
using System.Collections;
using elbeRo.General;
using UnityEngine;
using Coroutine = elbeRo.General.Coroutine;

namespace elbeRo.Pooling
{
    [AddComponentMenu("elbeRo/Pooling/PoolParticleSystem")]
    public class PoolParticleSystem : CachedMonoBehaviour
    {
        [SerializeField]
        private ParticleSystem root;
        [SerializeField]
        private float timeOut = -1f;
        [SerializeField]
        private bool includeChildren = true;
        [SerializeField]
        private bool autoDestroy = true;
        [SerializeField]
        private GameObject poolRoot;
        private float expiredTime = 0f;

        private ParticleSystem cachedParticleSystem = null;

        private ParticleSystem.MinMaxCurve initialEmissionRate = new ParticleSystem.MinMaxCurve();
        private bool initialLoop;
        private bool initialEnableEmission;
        private static YieldInstruction waitForEndOfFrame = new WaitForEndOfFrame();

        private bool isInPool = false;

        private Coroutine waitAndReturnToPoolCoroutine = null;


        #region MonoBehaviour methods

        /// <summary>
        /// poolRoot defaults to this object, and the particle system to root or else this object's
        /// own. Also runs on each reuse through the pool's Awake broadcast.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            isInPool = false;

            if (!poolRoot)
            {
                poolRoot = this.gameObject;
            }

            if (!root)
            {
                this.cachedParticleSystem = GetComponent<ParticleSystem>();
            }
            else
            {
                this.cachedParticleSystem = root;
            }

            if (!cachedParticleSystem)
            {
                Debug.LogError("No particle system component attached", this);
            }

            // Restored in OnReturnedToPool before the next reuse captures them again, so the
            // captured values stay the first ones.
            initialEmissionRate = this.cachedParticleSystem.emission.rate;
            initialEnableEmission = this.cachedParticleSystem.emission.enabled;
            initialLoop = this.cachedParticleSystem.loop;

            // Advances the system and its children by 5 ms (5/1000 s) before checking whether to
            // Play.
            this.cachedParticleSystem.Simulate(5 / 1000f, true);

            if (this.cachedParticleSystem.playOnAwake && !this.cachedParticleSystem.isPlaying)
            {
                this.cachedParticleSystem.Play(true);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.expiredTime = 0f;
            if (this.cachedParticleSystem)
            {
            }
        }

        /// <summary>
        /// A disable not caused by the pool schedules a return at the end of the frame, if
        /// autoDestroy is on or timeOut is positive. A pool return sets isInPool first, so it
        /// schedules nothing.
        /// </summary>
        private void OnDisable()
        {
            if (IsApplicationShuttingDown == false &&
                this.isInPool == false)
            {
                if (this.cachedParticleSystem)
                {
                    if (this.autoDestroy || this.timeOut > 0)
                    {
                        waitAndReturnToPoolCoroutine = Coroutine.Create(WaitAndReturnToPool(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the object from the pool's used set so the pool's own teardown does not destroy it
        /// again.
        /// </summary>
        private void OnDestroy()
        {
            if (!IsApplicationShuttingDown)
            {
                GameObjectPool.RemoveFromPool(cachedGameObject);

                // Stop the return to pool coroutine given that this gameobject is being destroyed
                if (waitAndReturnToPoolCoroutine != null)
                {
                    waitAndReturnToPoolCoroutine.KillCoroutine();
                    waitAndReturnToPoolCoroutine = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// isInPool is checked again after the wait because the object may have been returned in
        /// the meantime.
        /// </summary>
        private IEnumerator WaitAndReturnToPool()
        {
            yield return waitForEndOfFrame;

            if (this.isInPool == false)
            {
                GameObjectPool.ReturnToPool(this.poolRoot);
            }
        }

        /// <summary>
        /// Example: autoDestroy off and timeOut 3. expiredTime grows by deltaTime each frame, and
        /// the object is returned on the first frame it reaches 3 s. With autoDestroy on, dead
        /// particles return it at once; with autoDestroy off and timeOut at or below zero, it stays
        /// out until other code returns it.
        /// </summary>
        void Update()
        {
            if (autoDestroy &&
                !this.cachedParticleSystem.IsAlive(includeChildren))
            {
                GameObjectPool.ReturnToPool(this.poolRoot);
            }
            else
            {
                if (this.timeOut > 0f)
                {
                    this.expiredTime += Time.deltaTime;
                    if (this.expiredTime >= timeOut)
                    {
                        GameObjectPool.ReturnToPool(this.poolRoot);
                    }
                }
            }
        }

        /// <summary>
        /// Ignores parent and returns poolRoot to the pool.
        /// </summary>
        private void OnParentBeingDestroyed(GameObject parent)
        {
            GameObjectPool.ReturnToPool(this.poolRoot);
        }

        /// <summary>
        /// Runs through GameObjectPool.ReturnToPool's broadcast while the object is still active.
        /// </summary>
        void OnReturnedToPool()
        {

            // Stop the return to pool coroutine
            if (waitAndReturnToPoolCoroutine != null)
            {
                waitAndReturnToPoolCoroutine.KillCoroutine();
                waitAndReturnToPoolCoroutine = null;
            }

            this.isInPool = true;

            // reset particle system emission rate
            {
                var emission = this.cachedParticleSystem.emission;
                emission.rate = this.initialEmissionRate;
                emission.enabled = this.initialEnableEmission;
                this.cachedParticleSystem.loop = this.initialLoop;
            }

            // Stopped, rewound and cleared with children, so the next Play starts from an empty
            // system.
            this.cachedParticleSystem.Stop(true);
            this.cachedParticleSystem.time = 0;
            this.cachedParticleSystem.Clear(true);
        }
    }
}
