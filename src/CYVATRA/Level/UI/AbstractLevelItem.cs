/*
 * A grid cell that shows one level: it binds a level, refreshes itself when that level is locked,
 * plays the unlock effects, and resets itself for reuse. SetLevel stores the level, refreshes the
 * display and renames the GameObject after the level. OnEnable and OnDisable add and remove the
 * LockLevelEvent listener. PerformUnlock plays a sound, unlocks the level through LevelManager,
 * then refreshes the grid either at once or partway through the burst effect. OnReturnedToPool
 * undoes everything a binding and an unlock changed, so the same instance can show another level
 * next time.
 */
using UnityEngine;
using System.Collections;
using CYVATRA.Events;
using CYVATRA.Events.Level;
using elbeRo;
using CYVATRA.Level;
using System.Collections.Generic;
using CYVATRA.Shop;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using CYVATRA.UI;
using elbeRo.Localization;
using elbeRo.EventSystems;
using System;

namespace CYVATRA.Level.UI
{
	public abstract class AbstractLevelItem : UIGridItem 
	{
		public AbstractLevelData Level {get; private set;}

        [SerializeField]
        private ParticleSystem sparkle;
        [SerializeField]
        private ParticleSystem burst;

        private elbeRo.General.Coroutine performUnlockCoroutine;
        private string prefabName;

        protected override void OnEnable()
        {
            base.OnEnable();

            EventSystem.Instance.AddListener<LockLevelEvent<AbstractLevelData>>(OnLockLevelEvent);
        }

        protected override void OnDisable()
        {
            // Stop the pending burst delay so it cannot refresh the grid after the item is
            // disabled.
            if (performUnlockCoroutine != null)
            {
                performUnlockCoroutine.KillCoroutine();
                performUnlockCoroutine = null;
            }

            EventSystem.Instance.RemoveListener<LockLevelEvent<AbstractLevelData>>(OnLockLevelEvent);

            base.OnDisable();
        }

		public virtual void SetLevel(AbstractLevelData level)
		{
			this.Level = level;
            UpdateData();
            // Kept before the rename below so OnReturnedToPool can give the object back its prefab
            // name.
            this.prefabName = cachedGameObject.name;
            // For a level asset named "Reef", the object becomes "ReefItem".
            cachedGameObject.name = this.Level.name + "Item";
		}

        public void PerformUnlock(bool updateGrid = true)
        {
            // When a costume is active, its Choose sound replaces the default "levelUnlock" sound.
            if (CostumeManager.CurrentCostume)
            {
                AudioManager.PlayOneShot(CostumeManager.CurrentCostume.CostumePrefab.Choose, 1, 1, -1, -1);
            }
            else
            {
                AudioManager.Play("levelUnlock", null);
            }

            LevelManager.UnlockLevel(Level, false);

            if (this.burst)
            {
                // The grid refresh waits for half of the burst's start lifetime, so a 2-second
                // burst refreshes the grid after 1 second. The handle is kept so OnDisable and
                // OnReturnedToPool can stop it.
                this.performUnlockCoroutine = elbeRo.General.Coroutine.Create(WaitAndPerformLevelUnlock(this.burst.startLifetime * 0.5f, updateGrid));
            }
            else if (updateGrid)
            {
                Grid.UpdateData();
            }
        }

        /// <summary>
        /// Starts the burst first, then waits, so the effect is visible before Grid.UpdateData
        /// rebuilds the cells.
        /// </summary>
        IEnumerator WaitAndPerformLevelUnlock(float delay, bool updateGrid = true)
        {
            this.burst.Play();

            yield return new WaitForSeconds(delay);

            if (updateGrid)
            {
                Grid.UpdateData();
            }
        }

        public void EnableSparkle(bool enable)
        {
            if (this.sparkle)
            {
                if (enable)
                {
                    this.sparkle.Play(true);
                }
                else
                {
                    this.sparkle.Stop(true);
                }

                // Emission is toggled as well as playback, so a stopped sparkle emits nothing new.
                this.sparkle.EnableEmission(enable);
            }
        }

        void OnLockLevelEvent(LockLevelEvent<AbstractLevelData> e)
        {
            // Update this item
            if (e.Level.LevelId == this.Level.LevelId)
            {
                // Levels are matched by LevelId rather than by reference, so any data object for
                // this level triggers a refresh.
                UpdateData();
            }
        }

        /// <summary>
        /// Undoes the binding, the running effects, the desaturation and any disabled collider, so
        /// no state from the last use carries over.
        /// </summary>
        protected virtual void OnReturnedToPool()
        {
            if (this.performUnlockCoroutine != null)
            {
                this.performUnlockCoroutine.KillCoroutine();
                this.performUnlockCoroutine = null;
            }

            this.Level = null;
            // An Index of -1 and a null Grid mark the item as unbound.
            this.Index = -1;
            this.Grid = null;

            if (this.burst)
            {
                this.burst.Stop();
                this.burst.Clear();
            }

            if (this.sparkle)
            {
                this.sparkle.Stop();
                this.sparkle.Clear();
            }

            // A saturation of 1 restores full color.
            this.gameObject.SetSaturation(1f);
            var collider = this.cachedGameObject.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = true;
            }

            this.cachedGameObject.name = this.prefabName;
        }
	}
}
