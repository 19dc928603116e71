/*
 * Base class for components that attach a pooled trail object and tune its particle systems.
 * ApplyTrail removes any current trail, spawns the given or default prefab under a container, and
 * InitializeTrail saves each child particle system's settings before passing them to
 * ModifyParticleSystem. While a trail exists, each Update passes every saved entry to
 * UpdateParticleSystem. RemoveTrail restores the saved values, clears the list and returns the
 * instance to the pool; subclasses customise the three particle hooks.
 */
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Rendering;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Physics
{
	public abstract class AbstractBuoyancy : CachedMonoBehaviour
	{
		[SerializeField]
		protected GameObject bubbleTrailPrefab;

		/// <summary>
		/// Set on each ApplyTrail call that finds a prefab, and read by subclasses when deciding
		/// emission.
		/// </summary>
		protected bool emitInAir;
		protected AdvancedTrailRenderer trailRenderer;

		[SerializeField]
		protected float bubbleTrailIntensity = 1f;

		/// <summary>
		/// Settings are saved before ModifyParticleSystem runs, so a reset restores the values from
		/// before the change.
		/// </summary>
		protected List<ParticleSystemSettings> originalParticleSettings;

		public GameObject TrailInstance { get; protected set; }

		protected virtual void Update()
		{
			if (TrailInstance && originalParticleSettings != null && originalParticleSettings.Count > 0)
			{
				for (int i = 0; i < originalParticleSettings.Count; i++)
				{
					var settings = originalParticleSettings[i];
					UpdateParticleSystem(settings);
				}
			}
		}

		public virtual GameObject ApplyTrail(GameObject trail, Transform container, bool emitInAir)
		{
			RemoveTrail();

			// A null trail argument falls back to the serialized default; if both are missing, the
			// old trail stays removed and null is returned.
			var prefab = (trail != null) ? trail : this.bubbleTrailPrefab;
			if (prefab)
			{
				this.emitInAir = emitInAir;
				TrailInstance = GameObjectPool.Instantiate(prefab, container, container.position, container.rotation);
				if (TrailInstance)
				{
					InitializeTrail();
				}
			}

			return TrailInstance;
		}

		public virtual void RemoveTrail()
		{
			if (originalParticleSettings != null && originalParticleSettings.Count > 0)
			{
				for (int i = 0; i < originalParticleSettings.Count; i++)
				{
					var settings = originalParticleSettings[i];
					ResetParticleSystem(settings);
				}

				// The list is cleared rather than dropped, so the Update guard sees it as empty.
				originalParticleSettings.Clear();
			}

			if (TrailInstance)
		    {
		        GameObjectPool.ReturnToPool(TrailInstance);
		        TrailInstance = null;
		    }

            trailRenderer = null;
		}

		protected virtual void InitializeTrail()
		{
			if (TrailInstance)
			{
				TrailInstance.SetLayer(cachedGameObject.layer);
			}

			// Null when the trail has no AdvancedTrailRenderer in its hierarchy.
			trailRenderer = TrailInstance.GetComponentInChildren<AdvancedTrailRenderer>();
			originalParticleSettings = new List<ParticleSystemSettings>();

			var particleSystems = TrailInstance.GetComponentsInChildren<ParticleSystem>();
			for (int i = 0; i < particleSystems.Length; i++)
			{
				var psys = particleSystems[i];
				var settings = new ParticleSystemSettings(psys);
				originalParticleSettings.Add(settings);
				ModifyParticleSystem(settings);
			}
		}

		protected virtual void ModifyParticleSystem(ParticleSystemSettings settings)
		{
		}

		protected virtual void UpdateParticleSystem(ParticleSystemSettings settings)
		{
		}

		protected virtual void ResetParticleSystem(ParticleSystemSettings settings)
		{
			var emission = settings.psys.emission;
			var main = settings.psys.main;
			// Writes back the three values saved by the ParticleSystemSettings constructor.
			emission.rateOverDistanceMultiplier = settings.rateOverDistanceMultiplier;
			main.scalingMode = settings.scalingMode;
			main.startSizeMultiplier = settings.startSizeMultiplier;
		}
	}
}
