/*
 * Puts a pooled costume model on the dolphin and keeps it in step with the costume manager. Awake
 * caches the sibling components. OnEnable picks the shop's try-out costume if there is one,
 * otherwise the selected one, and subscribes to costume changes. SetCostume swaps the pooled
 * instance when the id changes, copies its capsule shape onto the root collider, then always
 * reapplies particles, the trail and the bend animation target. OnReturnedToPool releases the
 * costume and clears the current costume so a reused spawner builds a new one.
 */
using elbeRo.General;
using elbeRo.Pooling;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
using CYVATRA.Physics;
using UnityEngine;
using elbeRo.Extensions;

namespace CYVATRA.Game.Dolphin
{
    [AddComponentMenu("CYVATRA/Dolphin/DolphinSpawner")]
    public sealed class DolphinSpawner : CachedMonoBehaviour, IPlayerSpawner
    {
        [SerializeField]
        private bool swim = true;

        [SerializeField]
        private bool emitBubbleTrail = true;

        [SerializeField]
        private bool autoInitCostume = true;

        private DolphinBend dolphinBend;
        private AbstractBuoyancy buoyancy;
        private CapsuleCollider cachedCollider;
        private ParticleSystemScaler particleScaler;

        /// <summary>
        /// The live pooled costume child and the database entry it was built from; both are null
        /// until the first SetCostume and again after a pool return.
        /// </summary>
        public DolphinCostume CostumeInstance { get; private set; }
        public CostumeItem CurrentCostume { get; private set; }


        protected override void Awake()
        {
            base.Awake();
            Initialize();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // A shop try-out costume overrides the selected costume id.
            if( autoInitCostume )
            {
                int costumeID = CostumeManager.SelectedCostumeID;
                if(ShopManager.CurrentTryOutCostume != null)
                {
                    costumeID = ShopManager.CurrentTryOutCostume.CostumeId;
                }
                SetCostume(costumeID);
            }

            CostumeManager.OnCostumeChanged += HandleCostumeChanged;
        }

        /// <summary>
        /// Unsubscribes and resets the particle systems scaled for the costume; the costume
        /// instance itself stays attached.
        /// </summary>
        private void OnDisable()
        {
			CostumeManager.OnCostumeChanged -= HandleCostumeChanged;
					
			if(CostumeInstance && particleScaler)
            {
                particleScaler.ResetParticleSystems();
            }
        }
        
        /// <summary>
        /// Only a different id rebuilds the costume, and equipRecord is read only then, falling
        /// back to the saved equip for that costume when it is null. With the same id, only the
        /// particle, trail and animation steps at the end run again.
        /// </summary>
        public void SetCostume( int id, EquipRecord equipRecord = null )
        {
            // cachedCollider doubles as an initialized flag, so a call that arrives before Awake
            // still finds its components.
            if (cachedCollider == null )
            {
                Initialize();
            }

            if (CurrentCostume == null || CurrentCostume.CostumeId != id )
            {
                // Particles and the trail tied to the old instance are reset before that instance
                // goes back to the pool.
                if (CostumeInstance != null)
                {
                    if (particleScaler)
                    {
                        particleScaler.ResetParticleSystems();
                    }

                    if(buoyancy)
                    {
                        buoyancy.RemoveTrail();
                    }

                    GameObjectPool.ReturnToPool(CostumeInstance.cachedGameObject);

                }

                CurrentCostume = CostumeDatabase.GetCostumeItem(id);
                GameObject instance = GameObjectPool.Instantiate(CurrentCostume.CostumePrefab.gameObject, cachedTransform, cachedTransform.position, cachedTransform.rotation);
                CostumeInstance = instance.GetComponent<DolphinCostume>();
                // Uses the prefab's own root position and scale as the local offset and scale
                // under this transform.
                CostumeInstance.cachedTransform.localPosition = CurrentCostume.CostumePrefab.transform.position;
                CostumeInstance.cachedTransform.localScale = CurrentCostume.CostumePrefab.transform.localScale;
                
                CostumeEquip equip = instance.GetComponent<CostumeEquip>();
                equip.CostumeID = id;
                equip.InitializeEquip(equipRecord ?? LocalPlayer.LoadEquip(CurrentCostume));

                // The root capsule takes the costume's capsule shape, and the costume's own
                // collider is disabled so only one capsule collides.
                CapsuleCollider otherCollider = CostumeInstance.GetComponent<Collider>() as CapsuleCollider;

                if (cachedCollider && otherCollider)
                {
                    cachedCollider.center = otherCollider.center;
                    cachedCollider.height = otherCollider.height;
                    cachedCollider.radius = otherCollider.radius;
                    cachedCollider.direction = otherCollider.direction;
                    otherCollider.enabled = false;
                }
                            
                CostumeInstance.cachedGameObject.SetLayer(cachedGameObject.layer, true);

                // Any Dolphin below this object is pointed at the new costume.
                Dolphin dolphin = GetComponentInChildren<Dolphin>();
                if ( dolphin )
                {
                    dolphin.Costume = CostumeInstance;
                }
            }

            if ( CostumeInstance && particleScaler )
            {
                particleScaler.InitializeParticleSystems(CostumeInstance.ExtraParticles);
            }

            ApplyTrail();
            SetAnimationTarget();
        }

        private void Initialize()
        {
            dolphinBend = GetComponent<DolphinBend>();

            buoyancy = GetComponent<AbstractBuoyancy>();

            cachedCollider = GetComponent<CapsuleCollider>();

            particleScaler = GetComponent<ParticleSystemScaler>();
        }

		void HandleCostumeChanged (CostumeItem newCostume)
		{
			SetCostume(newCostume.CostumeId);
        }

        /// <summary>
        /// Uses the first equipped Trail item, which always emits in air. Without one, it falls
        /// back to the costume's default trail and that costume's EmitInAir setting.
        /// </summary>
        private void ApplyTrail()
        {
            var trailContainer = CostumeInstance.GetComponent<CostumeEquip>();
            var swirl = trailContainer.GetEquippedItems(EquipCategory.Trail).FindFirstOrDefault(e => true);
            bool emitInAir = swirl != null;

            if (swirl == null )
            {
                swirl = CurrentCostume.DefaultTrail;
                emitInAir = CurrentCostume.EmitInAir;
            }

            if(buoyancy)
            {
                buoyancy.ApplyTrail(swirl.Prefab, trailContainer.GetContainerForSlotType(swirl.ItemSlot), emitInAir);
            }
        }

        /// <summary>
        /// Looks up DolphinBend again if Awake found none, and passes the swim flag along with the
        /// costume.
        /// </summary>
        private void SetAnimationTarget()
        {
            if (dolphinBend == null)
            {
                dolphinBend = GetComponent<DolphinBend>();
            }

            if (dolphinBend != null)
            {
                dolphinBend.SetCostume(CostumeInstance, swim);
            }
        }

		/// <summary>
		/// Clearing CurrentCostume makes the next SetCostume rebuild the costume even if the same
		/// id comes back.
		/// </summary>
		void OnReturnedToPool()
		{
			CostumeManager.OnCostumeChanged -= HandleCostumeChanged;
			if(CostumeInstance)
			{
				GameObjectPool.ReturnToPool(CostumeInstance.cachedGameObject);
			}
			CostumeInstance = null;
			CurrentCostume = null;
		}
	}
}
