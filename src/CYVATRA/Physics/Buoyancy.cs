/*
 * Adds water-state effects on top of the trail base. Each frame, water drops emit only while the
 * submerged value is at most 0.1. The trail renderer and trail particles emit when emitInAir is
 * set, or when useTrail is on and the submerged value is above 0.75. Awake caches the rigidbody
 * and its drag values, spawns the water-drop effect and calls Reset. EnableBuoyancy switches trail
 * emission directly, EnteredWater and LeftWater raise their events, and IsInitialized becomes true
 * in the first LateUpdate.
 */
using elbeRo.Extensions;
using elbeRo.Pooling;
using UnityEngine;

namespace CYVATRA.Physics
{
    [AddComponentMenu("CYVATRA/Physics/Buoyancy")]
    public class Buoyancy : AbstractBuoyancy
    {
        public delegate void BuoyancyDelegate();

        #region Events
        
        public event BuoyancyDelegate OnEnteredWater;
        public event BuoyancyDelegate OnLeftWater;

        #endregion

        public bool IsInitialized { get; private set; }

        #region Fields
        [SerializeField]
        private GameObject waterDropsPrefab = null;
		
		[SerializeField]
		private bool useTrail = true;

        [SerializeField]
        private bool enableBuoyancy = true;

        /// <summary>
        /// Read from the rigidbody in Awake; both stay at zero when no Rigidbody is attached.
        /// </summary>
        [HideInInspector]
        public float originalDrag;
        [HideInInspector]
        public float originalAngularDrag;

        public float volume;

        [HideInInspector]
        public float submerged;

        public bool useRipples;
        public Vector3 stableAxis = Vector3.up;

        private ParticleSystem waterDropsInstance = null;
        #endregion

		public Rigidbody cachedRigidbody { get; private set; }


        #region Unity Callbacks
        protected override void Awake()
        {
            base.Awake();

            cachedRigidbody = GetComponent(typeof(Rigidbody)) as Rigidbody;
            if (cachedRigidbody)
            {
                originalDrag = cachedRigidbody.drag;
                originalAngularDrag = cachedRigidbody.angularDrag;
            }

            if (waterDropsPrefab)
            {
                ApplyWaterDrops();
            }

            Reset();
        }

        private void OnDestroy()
        {
            RemoveTrail();
            
            if (waterDropsInstance)
            {
                // Returns the drop effect to the pool, since it is parented to this object.
                GameObjectPool.ReturnToPool(waterDropsInstance.gameObject);
            }
        }

        protected override void Update()
        {
            base.Update();

            if (waterDropsInstance)
            {
                // With a submerged value of 0.05 drops emit; with 0.5 they stop.
                waterDropsInstance.EnableEmission(submerged <= 0.1f);
            }

            if (TrailInstance && trailRenderer)
            {
                // Uses the same rule as UpdateParticleSystem, so the ribbon and the particles
                // switch together; useTrail with 0.8 submerged emits, exactly 0.75 does not.
                trailRenderer.emit = this.emitInAir || (useTrail && submerged > 0.75f);
            }
        }

        private void LateUpdate()
        {
            // Becomes true after the first frame's updates and is never set back to false.
            IsInitialized = true;
        }

        public override void RemoveTrail() 
        {
            // Clear any current trails (to avoid a sudden break in the trail)
            if (trailRenderer)
            {
                // Cleared before the base method drops its reference to the renderer.
                trailRenderer.Clear();
            }

            base.RemoveTrail();
		}

        public bool EnableBuoyancy
        {
            get
            {
                return this.enableBuoyancy;
            }

            set
            {
                this.enableBuoyancy = value;
                // While a trail exists, Update recomputes emission each frame, so this holds only
                // until the next Update.
                SetTrailEnabled(value);
            }
        }
        #endregion

        public void ApplyWaterDrops()
        {
            if(this.waterDropsPrefab == null)
            {
                return;
            }

            if(this.waterDropsInstance != null)
            {
                // The previous drop effect is pooled first, so at most one exists at a time.
                GameObjectPool.ReturnToPool(this.waterDropsInstance.gameObject);
            }

            GameObject waterDrops = GameObjectPool.Instantiate(this.waterDropsPrefab, this.cachedTransform, this.cachedTransform.position, Quaternion.identity);
            if (waterDrops != null)
            {
                waterDrops.transform.localScale = Vector3.one;
                    
                ParticleSystem ps = waterDrops.GetComponent<ParticleSystem>();
                
                // Null when the prefab has no ParticleSystem at its root; Update then skips the
                // drop emission.
                this.waterDropsInstance = ps;
            }
        }

        public void Reset()
        {
            // Switching off and then on resets the trail renderer and re-enables emission from a
            // clean state; nothing happens before a trail is initialised.
            SetTrailEnabled(false);
            SetTrailEnabled(true);
        }

        public void LeftWater()
        {            
            if (this.OnLeftWater != null)
            {
                this.OnLeftWater();
            }
        }

        public void EnteredWater()
        {
            if (OnEnteredWater != null)
            {
                OnEnteredWater();
            }
        }

        protected override void InitializeTrail()
        {
	        base.InitializeTrail();
			
            if (trailRenderer)
            {
                // The trail restarts from empty and its renderer is enabled even if the pooled
                // instance was disabled before.
                trailRenderer.Reset();
                trailRenderer.enabled = true;
            }
        }

	    private void SetTrailEnabled(bool enabled)
	    {
			if (originalParticleSettings != null && originalParticleSettings.Count > 0)
			{
				for (int i = 0; i < originalParticleSettings.Count; i++)
				{
					originalParticleSettings[i].psys.EnableEmission(enabled);
				}
			}

            if (trailRenderer)
            {
                if (enabled)
                {
                    trailRenderer.Reset();
                }
                
                trailRenderer.emit = enabled;
            }
        }

	    protected override void UpdateParticleSystem(ParticleSystemSettings settings)
	    {
		    base.UpdateParticleSystem(settings);
            
		    settings.psys.EnableEmission(emitInAir || (useTrail && submerged > 0.75f));
	    }

	    protected override void ResetParticleSystem(ParticleSystemSettings settings)
	    {
		    base.ResetParticleSystem(settings);
		    // Clearing, rewinding and disabling emission means a reused pooled system starts with
		    // no particles.
		    settings.psys.Clear();
		    settings.psys.time = 0f;
		    settings.psys.EnableEmission(false);
	    }
    }
}
