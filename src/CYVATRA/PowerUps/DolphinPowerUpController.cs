/*
 * Keeps the pooled attachments of power-ups on this agent in step with PowerUpManager. While
 * enabled, activation and deactivation events add or remove a power-up's attachments, and
 * UpdatePowerUps resyncs against every power-up the manager knows. Attachments are tracked per
 * power-up and returned to GameObjectPool on removal. Each frame the agent's dancing and input
 * state is pushed as a lost-control flag to every AbstractPowerUpController beneath it.
 */
using elbeRo.EventSystems;
using elbeRo.General;
using elbeRo.Pooling;
using CYVATRA.Events;
using CYVATRA.Game.Dolphin;
using CYVATRA.PowerUp;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.PowerUps
{
	[AddComponentMenu("CYVATRA/Dolphin/PowerUps/DolphinPowerUpController")]
    public class DolphinPowerUpController : AgentComponent
    {
        private bool lostControl;

        /// <summary>
        /// Maps each power-up to the objects it attached. Removal clears the list but keeps the
        /// key.
        /// </summary>
        private readonly Dictionary<CYVATRA.PowerUp.PowerUpBase, List<GameObject>> powerUpAttachments =
            new Dictionary<CYVATRA.PowerUp.PowerUpBase, List<GameObject>>();

        public virtual bool LostControl
        {
            get { return lostControl; }
            set { lostControl = value; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // These two subscriptions are removed again in OnDisable, so only enabled controllers
            // react to power-up events.
            EventSystem.Instance.AddListener<PowerUpActivated>(HandlePowerUpActivatedEvent);
            EventSystem.Instance.AddListener<PowerUpDeactivated>(HandlePowerUpDeactivatedEvent);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<PowerUpActivated>(HandlePowerUpActivatedEvent);
            EventSystem.Instance.RemoveListener<PowerUpDeactivated>(HandlePowerUpDeactivatedEvent);

            // Temporary power-ups are switched off before detaching (unless the manager is already
            // gone at shutdown). Attachments are returned to the pool only when the application is
            // not shutting down.
            PowerUpManager.Instance?.DisableAllTemporarilyActivePowerUps();
            if (!CachedMonoBehaviour.IsApplicationShuttingDown)
            {
                RemoveAllPowerUps();
            }
        }

        public void Update()
        {
            if ((Agent != null) && (Agent.Controls != null) && (Agent.Bend != null))
            {
                // Children lose control while the agent dances or input is disabled. The flag is
                // recomputed every frame and skipped on frames where any of the three parts is
                // missing.
                SetAllPowerUpsLostControl(Agent.Bend.isDancing || !Agent.Controls.InputEnabled);
            }
        }

        private void HandlePowerUpActivatedEvent(PowerUpActivated @event)
        {
            AddPowerUp(@event.PowerUp);
        }

        private void HandlePowerUpDeactivatedEvent(PowerUpDeactivated @event)
        {
            RemovePowerUp(@event.PowerUp);
        }

        public void UpdatePowerUps()
        {
            // Active power-ups get fresh attachments and inactive ones are stripped, so calling
            // this repeatedly does not duplicate attachments.
            List<PowerUpBase> allPowerUps = PowerUpManager.Instance.GetAllPowerUps();

            for (var i = 0; i < allPowerUps.Count; i++)
            {
                PowerUpBase powerUp = allPowerUps[i];

                if (PowerUpManager.Instance.IsPowerUpActive(powerUp.Id))
                {
                    AddPowerUp(powerUp);
                }
                else
                {
                    RemovePowerUp(powerUp);
                }
            }
        }

        private void SetAllPowerUpsLostControl(bool lostControls)
        {
            // By default this includes this object itself and skips inactive children, so those
            // keep their last flag.
            var childPowerUps = gameObject.GetComponentsInChildren<AbstractPowerUpController>();

            foreach (var comp in childPowerUps)
            {
                if (comp != null)
                {
                    comp.LostControl = lostControls;
                }
            }
        }

        private void RemoveAllPowerUps()
        {
            // Iterates the manager's full list, not only the dictionary keys. RemovePowerUp
            // ignores power-ups that were never attached.
            List<PowerUpBase> allPowerUps = PowerUpManager.Instance.GetAllPowerUps();

            for (var i = 0; i < allPowerUps.Count; i++)
            {
                PowerUpBase powerUp = allPowerUps[i];
                RemovePowerUp(powerUp);
            }
        }

        private void AddPowerUp(PowerUpBase powerUp)
        {
            // Returns any earlier attachments to the pool first, so a repeated activation does not
            // leave duplicates behind.
            RemovePowerUp(powerUp);

            var attachments = new List<GameObject>();
            // The list passed by ref collects the attached objects, which are stored so
            // RemovePowerUp can return them later.
            powerUp.AttachToTarget(cachedGameObject, ref attachments);
            powerUpAttachments[powerUp] = attachments;
        }

        private void RemovePowerUp(PowerUpBase powerUp)
        {
            // Unknown power-ups are ignored. After removal the key stays with an empty list, so a
            // second removal does nothing.
            if (powerUpAttachments.ContainsKey(powerUp))
            {
                for (var i = 0; i < powerUpAttachments[powerUp].Count; i++)
                {
                    GameObjectPool.ReturnToPool(powerUpAttachments[powerUp][i]);
                }

                powerUpAttachments[powerUp].Clear();
            }
        }
    }
}
