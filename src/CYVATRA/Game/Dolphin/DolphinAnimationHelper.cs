/*
 * Spawns props for a dolphin dance and attaches them to named child nodes of the agent. Spawn
 * first looks up the "Attach_Head" node. If that node is missing, nothing is spawned. Each dance
 * then picks a prefab and may switch to another attach node, or clear the follow target so the
 * prop stays in world space. Every LateUpdate moves the current prop to its follow node, and for
 * one dance it also matches the node's rotation. Delete, DeleteAdditional and Detach act on
 * whatever the last Spawn left behind. CatchBanana and DisableEmitter likewise only affect the
 * prop that Spawn created.
 */
using UnityEngine;
using elbeRo.Extensions;
using CYVATRA.Show.Tricks;
using CYVATRA.Game.Costumes;

namespace CYVATRA.Game.Dolphin
{
    /// <summary>
    /// Add this component to an agent along with DolphinAnimationHandler
    /// In order to spawn 3d objects during a dance
    /// </summary>
    [AddComponentMenu("CYVATRA/Dolphin/DolphinAnimationHelper")]
    public sealed class DolphinAnimationHelper : AgentComponent
    {
        /// <summary>
        /// Prop prefabs picked by Spawn's switch; for most dances an unassigned prefab logs an
        /// error and nothing is spawned.
        /// </summary>
        [SerializeField]
        GameObject HeadingPrefab;
        [SerializeField]
        GameObject JugglePrefab;
        [SerializeField]
        GameObject BalancePrefab;
        [SerializeField]
        GameObject JugglePinPrefab;

        [SerializeField]
        GameObject BigSplashEffectPrefab;
        [SerializeField]
        GameObject CatchFishPrefab;
        [SerializeField]
        GameObject SprayWaterPrefab;
        [SerializeField]
        GameObject HulaHoopPrefab;
        [SerializeField]
        GameObject CatchHatPrefab;
        [SerializeField]
        GameObject CatchBananaPrefab;
        [SerializeField]
        GameObject BurningRingPrefab;
        /// <summary>
        /// World position used by SpawnBigSplash.
        /// </summary>
        [SerializeField]
        Transform BigSplashPos;
        [SerializeField]
        GameObject handStandPrefab;
        [SerializeField]
        GameObject trainerJumpPrefab;
        /// <summary>
        /// Used only by SpawnFireWorks; fireworksTransform may be left empty, in which case a fixed
        /// fallback position is used.
        /// </summary>
        [SerializeField]
        GameObject fireworks;
        [SerializeField]
        Transform fireworksTransform;
        /// <summary>
        /// Used by the BalanceTrainer dance: the pole becomes the main prop and the trainer becomes
        /// the additional prop placed on the pole.
        /// </summary>
        [SerializeField]
        GameObject balanceTrainer;
        [SerializeField]
        GameObject balanceTrainerPole;

        /// <summary>
        /// Current main prop, acted on by Delete, Detach, CatchBanana, DisableEmitter and
        /// LateUpdate.
        /// </summary>
        GameObject ObjectInstance;
        /// <summary>
        /// Set only by the BalanceTrainer dance and removed only by DeleteAdditional, not by
        /// Delete.
        /// </summary>
        GameObject additionalObjectInstance;

        /// <summary>
        /// Node the main prop is moved to every LateUpdate; null leaves the prop wherever it
        /// currently is.
        /// </summary>
        Transform followtransform;
        /// <summary>
        /// The pole's "attach_trainer" child, which the additional prop follows.
        /// </summary>
        Transform additionalFollowTransform;
        /// <summary>
        /// Only TrainerJump sets this, and rotationOffset is only applied while it is true.
        /// </summary>
        bool updateRotation;
        Vector3 rotationOffset = Vector3.zero;

        /// <summary>
        /// method will spawn the appropriate helper object if any
        /// </summary>
        public void Spawn(DanceType dance)
        {
            // Reset on every Spawn so a rotation follow left over from a previous TrainerJump does
            // not carry into the next dance.
            updateRotation = false;

            // The head node is the default follow target and must exist before any dance spawns
            // anything, including dances that later switch nodes or stop following.
            followtransform = cachedTransform.FindDeepChild("Attach_Head");
            if (followtransform)
            {
                // Dance types without a case spawn nothing and leave ObjectInstance and the follow
                // target as they were.
                switch (dance)
                {
                // Spawned at the head with the prefab's own rotation; LateUpdate then moves it
                // with the head but never changes its rotation.
                case DanceType.Heading:
                    if (HeadingPrefab)
                    {
                        ObjectInstance = Instantiate(HeadingPrefab, followtransform.position, HeadingPrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("HeadingPRefab is not assigned!");
                    }
                    break;
                case DanceType.Juggle:
                    if (JugglePrefab)
                    {
                        ObjectInstance = Instantiate(JugglePrefab, followtransform.position, JugglePrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("JugglePrefab is not assigned!");
                    }
                    break;
                case DanceType.Balance:
                    if (BalancePrefab)
                    {
                        ObjectInstance = Instantiate(BalancePrefab, followtransform.position, BalancePrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("BalancePrefab is not assigned!");
                    }
                    break;
                case DanceType.JugglePin:
                    if (JugglePinPrefab)
                    {
                        ObjectInstance = Instantiate(JugglePinPrefab, followtransform.position, JugglePinPrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("StarPrefab is not assigned!");
                    }
                    break;
                case DanceType.CatchFish:
                    if (CatchFishPrefab)
                    {
                        ObjectInstance = Instantiate(CatchFishPrefab, followtransform.position, CatchFishPrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("CatchFishPrefab is not assigned!");
                    }
                    break;
                case DanceType.SprayWater:
                {
                    // Prefers the blowhole and falls back to the head. The instance comes from the
                    // pool parented under that node, and zeroing the local pose puts it exactly on
                    // the node.
                    if (SprayWaterPrefab)
                    {
                        // try to find blowhole instead
                        var blowHole = cachedTransform.FindDeepChild("Attach_BlowHole");
                        if (blowHole != null)
                        {
                            followtransform = blowHole;
                        }

                        ObjectInstance = elbeRo.Pooling.GameObjectPool.Instantiate(SprayWaterPrefab, followtransform);
                        ObjectInstance.transform.localPosition = Vector3.zero;
                        ObjectInstance.transform.localRotation = Quaternion.identity;
                    }
                    else
                    {
                        Debug.LogError("SprayWaterPrefab is not assigned!");
                    }
                }
                break;
                case DanceType.HulaHoop:
                    if (HulaHoopPrefab)
                    {
                        // Follows the hula-hoop node instead of the head.
                        followtransform = cachedTransform.FindDeepChild("Attach_Hulahoop");
                        ObjectInstance = Instantiate(HulaHoopPrefab, followtransform.position, HulaHoopPrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("HulaHoopPrefab is not assigned!");
                    }
                    break;
                case DanceType.CatchHat:
                {
                    if (CatchHatPrefab)
                    {
                        // remove hat before
                        var equipment = cachedTransform.GetComponentInChildren<CostumeEquip>();
                        if (equipment)
                        {
                            equipment.RemoveItem(EquipSlotType.Hat, false);
                            equipment.RemoveItem(EquipSlotType.Horn, false);
                        }

                        followtransform = cachedTransform.FindDeepChild("Attach_Hat");
                        // Uses the node's rotation rather than the prefab's, unlike most other
                        // dances.
                        ObjectInstance = Instantiate(CatchHatPrefab, followtransform.position, followtransform.rotation) as GameObject;
                        ObjectInstance.transform.parent = followtransform; // needed to cause animate over here
                    }
                    else
                    {
                        Debug.LogError("CatchHatPrefab is not assigned!");
                    }
                }
                break;
                case DanceType.CatchBanana:
                {
                    if (CatchBananaPrefab)
                    {
                        // Spawned at the prefab's own pose and not following any node. CatchBanana
                        // later signals the BananaCatchGMG on this instance.
                        ObjectInstance = Instantiate(CatchBananaPrefab) as GameObject;
                        followtransform = null;
                    }
                    else
                    {
                        Debug.LogError("CatchBananaPrefab is not assigned!");
                    }
                }
                break;
                case DanceType.BurningRing:
                {
                    if (BurningRingPrefab)
                    {
                        // Spawned at the prefab's own pose and left in place, because the follow
                        // target is cleared.
                        ObjectInstance = Instantiate(BurningRingPrefab) as GameObject;
                        followtransform = null;
                    }
                    else
                    {
                        Debug.LogError("BurningRingPrefab is not assigned!");
                    }
                }
                break;
                case DanceType.HandStand:
                    if (handStandPrefab)
                    {
                        ObjectInstance = Instantiate(handStandPrefab, followtransform.position, handStandPrefab.transform.rotation) as GameObject;
                    }
                    else
                    {
                        Debug.LogError("HandStandPrefab is not assigned!");
                    }
                    break;
                case DanceType.TrainerJump:
                    if (trainerJumpPrefab)
                    {
                        // try to find it first before using head
                        var parachuteAttachPoint = cachedTransform.FindDeepChild("Attach_Parachute");
                        if (parachuteAttachPoint != null)
                        {
                            followtransform = parachuteAttachPoint;
                        }
                        ObjectInstance = Instantiate(trainerJumpPrefab, followtransform.position, followtransform.rotation) as GameObject;
                        // Turns the prop 90 degrees about its local Z after taking the node's
                        // rotation. LateUpdate reapplies the node's rotation plus this same offset
                        // every frame, so the turn relative to the node is kept as the node moves.
                        rotationOffset = new Vector3(0, 0, 90);
                        ObjectInstance.transform.Rotate(rotationOffset.x, rotationOffset.y, rotationOffset.z, Space.Self); // rotate local space after
                        updateRotation = true;
                    }
                    else
                    {
                        Debug.LogError("TrainerJumpPrefab is not assigned!");
                    }
                    break;
                // Spawn creates nothing for fireworks; rockets come from SpawnFireWorks, and this
                // case only reports the missing prefab.
                case DanceType.Fireworks:
                    {
                        if (fireworks)
                        {
                        }
                        else
                        {
                            Debug.LogError("Fireworks prefab is not assigned!");
                        }
                    }
                    break;
                // The pole spawns at the head with identity rotation and follows the head. The
                // trainer is created only when a pole was spawned. It is placed at the pole's
                // "attach_trainer" child, rotated -90 degrees about X, and LateUpdate only keeps
                // its position there.
                case DanceType.BalanceTrainer:
                    if (balanceTrainerPole)
                    {
                        // spawn pole instead
                        ObjectInstance = Instantiate(balanceTrainerPole, followtransform.position, Quaternion.identity) as GameObject;
                        additionalFollowTransform = ObjectInstance.transform.FindDeepChild("attach_trainer");

                        if(balanceTrainer)
                        {
                            Vector3 additionalRotation = new Vector3(-90, 0, 0);
                            // spawn trainer there too
                            additionalObjectInstance = Instantiate(balanceTrainer, additionalFollowTransform.position, Quaternion.Euler(additionalRotation)) as GameObject;                            
                        }
                    }
                    break;
                }
            }
            else
            {
                // FindDeepChild found no head node, so followtransform is now null and LateUpdate
                // stops moving any earlier prop.
                Debug.LogError("Child attach node 'Attach_Head' can not be found!");
            }
        }

        /// <summary>
        /// Destroys the main prop and clears the reference. followtransform may stay set, but
        /// LateUpdate also checks ObjectInstance, so nothing moves afterwards. Equipped costume
        /// items are respawned after every Delete, whichever dance ran, which restores the Hat and
        /// Horn removed by CatchHat. The BalanceTrainer's additional prop needs DeleteAdditional.
        /// </summary>
        public void Delete()
        {
            if (ObjectInstance != null)
            {
                Destroy(ObjectInstance);
            }
            ObjectInstance = null;

            // give back the head items
            var equipment = cachedTransform.GetComponentInChildren<CostumeEquip>();
            if (equipment)
            {
                equipment.SpawnAllEquippedItems();
            }
        }

        /// <summary>
        /// Independent of Delete, so clearing a BalanceTrainer dance fully needs both calls.
        /// </summary>
        public void DeleteAdditional()
        {
            if (additionalObjectInstance != null)
            {
                Destroy(additionalObjectInstance);
            }
            additionalObjectInstance = null;
        }

        /// <summary>
        /// Disconnects the object from following a bone and keeps it where it is
        /// </summary>
        public void Detach()
        {
            // Stops LateUpdate from moving the prop, so it keeps its last position. Props that
            // Spawn parented to a node (SprayWater, CatchHat) still move with that node through
            // the parenting.
            if (ObjectInstance != null)
            {
                followtransform = null;
            }
        }

        /// <summary>
        /// Spawns at BigSplashPos with identity rotation and destroys the splash after 2 seconds;
        /// both the prefab and BigSplashPos must be assigned.
        /// </summary>
        public void SpawnBigSplash()
        {
            GameObject splash = Instantiate(BigSplashEffectPrefab, BigSplashPos.position, Quaternion.identity) as GameObject;
            Destroy(splash, 2);
        }

        public void SpawnFireWorks(float offset)
        {
            // The offset shifts only X. For example, with no fireworksTransform an offset of 5
            // gives (-10, 50, 12.78). The instances are not tracked, so Delete does not remove
            // them.
            Vector3 _position = fireworksTransform == null ? new Vector3(-15,50f,12.78f) : fireworksTransform.position;
            _position.x += offset;

            Instantiate(fireworks, _position, fireworks.transform.rotation);
        }

        public void CatchBanana()
        {
            // Does something only when the current prop carries a BananaCatchGMG, which is the
            // case after a CatchBanana dance spawn.
            if (ObjectInstance != null)
            {
                var bananaCatchingGesture = ObjectInstance.GetComponent<BananaCatchGMG>();
                if (bananaCatchingGesture)
                {
                    bananaCatchingGesture.OnBananaCaught();
                }
            }
        }

        /// <summary>
        /// Stops emission on the ParticleSystem on the prop's root object only; particles already
        /// emitted live out their lifetime.
        /// </summary>
        public void DisableEmitter()
        {
            if(ObjectInstance != null)
            {
                var particleSystem = ObjectInstance.GetComponent<ParticleSystem>();
                if(particleSystem != null)
                {
                    particleSystem.enableEmission = false;
                }
            }
        }

        // UPDATE
        void LateUpdate()
        {
            // Runs after the animation update, so the copied node pose is this frame's final one
            // and the prop does not lag a frame behind.
            if (followtransform != null && ObjectInstance != null)
            {
                ObjectInstance.transform.position = followtransform.position;

                if (updateRotation)
                {
                    ObjectInstance.transform.rotation = followtransform.rotation;
                    if (rotationOffset != Vector3.zero)
                    {
                        ObjectInstance.transform.Rotate(rotationOffset.x, rotationOffset.y, rotationOffset.z, Space.Self); // rotate local space after
                    }
                }
            }

            // Only the position is followed here; the trainer keeps the rotation it was spawned
            // with.
            if (additionalFollowTransform != null && additionalObjectInstance != null)
            {
                additionalObjectInstance.transform.position = additionalFollowTransform.position;
            }
        }
    }

}
