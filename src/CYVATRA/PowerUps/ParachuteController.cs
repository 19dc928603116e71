/*
 * Drives a parachute visual and a fall-speed cap for the active Parachute power-up. Each
 * LateUpdate, unless the parent Buoyancy reports submersion, it checks that vertical velocity is
 * below triggerVelocityThreshold, control isn't lost and no Go tweens run on the dolphin's
 * transform. If so, it deploys at or above deploymentMinHeight and caps downward speed while
 * deployed. Deploy grows the parachute in two tween steps. Stow shrinks it when these conditions
 * fail, when control is lost or when the body is in water, and a pool return resets it at once.
 */
using System.Collections.Generic;
using elbeRo.Singleton;
using CYVATRA.Game.Dolphin;
using CYVATRA.Physics;
using CYVATRA.PowerUp;
using UnityEngine;

namespace CYVATRA.PowerUps
{
	[AddComponentMenu("CYVATRA/Dolphin/PowerUps/ParachuteController")]
    public sealed class ParachuteController : AbstractPowerUpController
    {
        /// <summary>
        /// World-space height needed for the first deployment. Once deployed, the parachute stays
        /// open below it.
        /// </summary>
        [SerializeField] private float deploymentMinHeight = 58f;
        [SerializeField] private float fallSpeedModifier = 1.1f;
        [SerializeField] private GameObject parachute;
        /// <summary>
        /// With the default of 0, any downward velocity meets the trigger condition.
        /// </summary>
        [SerializeField] private float triggerVelocityThreshold;
        private bool deployed;

        /// <summary>
        /// Found on this object or a parent, and looked up again whenever the transform is
        /// reparented.
        /// </summary>
        private Rigidbody cachedRigidbody;
        private Buoyancy cachedBuoyancy;

        /// <summary>
        /// Only the setter is overridden. Losing control while deployed stows the parachute at
        /// once.
        /// </summary>
        public override bool LostControl
        {
            set
            {
                base.LostControl = value;

                if (LostControl && deployed)
                {
                    Stow();
                }
            }
        }

        protected override void Awake()
        {
            base.Awake();

            cachedRigidbody = GetComponentInParent<Rigidbody>();
            cachedBuoyancy = GetComponentInParent<Buoyancy>();

            // Starts hidden at zero scale until Deploy grows it.
            parachute.transform.localScale = Vector3.zero;
        }

        private void OnTransformParentChanged()
        {
            cachedRigidbody = GetComponentInParent<Rigidbody>();
            cachedBuoyancy = GetComponentInParent<Buoyancy>();        
        }

        private void LateUpdate()
        {
            // Any submersion stows the parachute and skips HandleParachute. Without a Buoyancy,
            // the parachute is always handled.
            if (cachedBuoyancy && cachedBuoyancy.submerged > 0f)
            {
                if (deployed)
                {
                    Stow();
                }
            }
            else
            {
                HandleParachute(cachedRigidbody);
            }
        }

        private void HandleParachute(Rigidbody body)
        {
            // When the power-up is inactive, nothing below runs, so the deployed state and scale
            // are left as they are.
            bool parachuteActive = PowerUpManager.Instance.IsPowerUpActive(PowerUpType.Parachute);

            if (parachuteActive)
            {
                // A running tween on the dolphin's transform blocks deployment and stows an open
                // parachute.
                List<GoTween> activeDolphinTransformTweens = Go.tweensWithTarget(Dolphin.Instance.transform, false);
                Vector3 velocity = body.velocity;

                if (velocity.y < triggerVelocityThreshold && !LostControl && activeDolphinTransformTweens.Count <= 0)
                {
                    // The "|| deployed" lets an open parachute stay active below
                    // deploymentMinHeight, so the height check only gates the first deployment.
                    if (body.transform.position.y >= deploymentMinHeight || deployed)
                    {
                        if (!deployed)
                        {
                            Deploy();
                        }

                        // Falling speed is limited to at most fallSpeedModifier. With the default
                        // 1.1, a speed of -9 becomes -1.1.
                        if (velocity.y < -fallSpeedModifier)
                        {
                            velocity.y = -fallSpeedModifier;

                            body.velocity = velocity;
                        }
                    }
                }
                else
                {
                    if (deployed)
                    {
                        Stow();
                    }
                }

                if (parachute != null)
                {
                    var rot = new Vector3(-90f, 90f, 0f);
                    // Tilts by twice the horizontal speed in degrees, e.g. a horizontal speed of 5
                    // gives x = -90 - 10 = -100.
                    rot.x -= velocity.x * 2f;
                    parachute.transform.eulerAngles = rot;
                }
            }
        }

        private void Deploy()
        {
            // The first tween takes 0.2 s to reach width 1 at height 0.2. Its completion runs
            // SecondScale, which grows the parachute to full size in another 0.2 s.
            Go.to(parachute.transform, 0.2f, new GoTweenConfig().scale(new Vector3(1f, 0.2f, 1f), false).onComplete(SecondScale));
            deployed = true;
        }

        private void SecondScale(AbstractGoTween tween)
        {
            parachute.transform.scaleTo(0.2f, new Vector3(1f, 1f, 1f), false);
        }

        public void Stow()
        {
            // Killing tweens first keeps a running deploy tween and its SecondScale callback from
            // reopening the parachute after it is stowed.
            Go.killAllTweensWithTarget(parachute.transform);
            parachute.transform.scaleTo(0.4f, Vector3.zero, false);
            deployed = false;
        }

        /// <summary>
        /// Resets instantly with no tween, so a reused pooled object starts hidden and undeployed.
        /// </summary>
        private void OnReturnedToPool()
        {
            Go.killAllTweensWithTarget(parachute.transform);
            parachute.transform.localScale = Vector3.zero;
            deployed = false;
        }
    }
}
