using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using CYVATRA.Game;
using CYVATRA.Game.Costumes;
using CYVATRA.Game.Dolphin;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// Dresses the ghost in the costume and equipment of its recording. On enable it takes the
    /// current ghost of <see cref="GhostManager"/>, the way DolphinSpawner takes the worn costume.
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/Ghost Spawner")]
    public sealed class GhostSpawner : CachedMonoBehaviour, IPlayerSpawner
    {
        public DolphinCostume CostumeInstance { get; private set; }
        public CostumeItem CurrentCostume { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();

            GhostData data = GhostManager.CurrentGhostData;
            if (data != null)
            {
                SetCostume(data.CostumeId, data.Equip);
            }
        }

        /// <summary>
        /// Builds the costume anew only when id differs from the current one; otherwise only the
        /// equipment is applied. A null equip leaves the costume bare.
        /// </summary>
        public void SetCostume(int id, EquipRecord equip)
        {
            if (CurrentCostume == null || CurrentCostume.CostumeId != id)
            {
                if (CostumeInstance != null)
                {
                    GameObjectPool.ReturnToPool(CostumeInstance.cachedGameObject);
                }

                CurrentCostume = CostumeDatabase.GetCostumeItem(id);
                GameObject instance = GameObjectPool.Instantiate(CurrentCostume.CostumePrefab.gameObject, cachedTransform, cachedTransform.position, cachedTransform.rotation);
                CostumeInstance = instance.GetComponent<DolphinCostume>();
                // As in DolphinSpawner, the prefab root's position is the offset under the spawner.
                CostumeInstance.cachedTransform.localPosition = CurrentCostume.CostumePrefab.transform.position;
                CostumeInstance.cachedTransform.localScale = CurrentCostume.CostumePrefab.transform.localScale;
                CostumeInstance.cachedGameObject.SetLayer(cachedGameObject.layer, true);

                // The ghost's own collider takes the costume's capsule shape.
                CapsuleCollider ownCollider = GetComponent<CapsuleCollider>();
                CapsuleCollider costumeCollider = CostumeInstance.GetComponent<Collider>() as CapsuleCollider;
                if (ownCollider && costumeCollider)
                {
                    ownCollider.center = costumeCollider.center;
                    ownCollider.height = costumeCollider.height;
                    ownCollider.radius = costumeCollider.radius;
                    ownCollider.direction = costumeCollider.direction;
                    costumeCollider.enabled = false;
                }

                Ghost ghost = GetComponent<Ghost>();
                if (ghost)
                {
                    ghost.Costume = CostumeInstance;
                }

                DolphinBend bend = GetComponent<DolphinBend>();
                if (bend)
                {
                    bend.SetCostume(CostumeInstance);
                }
            }

            CostumeEquip costumeEquip = CostumeInstance.GetComponent<CostumeEquip>();
            costumeEquip.CostumeID = id;
            costumeEquip.InitializeEquip(equip ?? new EquipRecord());
        }
    }
}
