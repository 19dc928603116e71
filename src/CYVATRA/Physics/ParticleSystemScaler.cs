/*
 * Shrinks a set of particle systems and raises their distance-based emission while the scaler
 * holds them. InitializeParticleSystems wraps each system in a ParticleSystemSettings, stores it
 * and applies the scaled values. Update then re-enables emission on every stored system each
 * frame. ResetParticleSystems writes the stored values back, clears live particles and empties the
 * list. Calls to InitializeParticleSystems add to the list rather than replacing it.
 */
using elbeRo.Extensions;
using elbeRo.General;
using System.Collections.Generic;
using UnityEngine;

namespace CYVATRA.Physics
{
	public class ParticleSystemScaler : CachedMonoBehaviour
	{
		/// <summary>
		/// Null until the first InitializeParticleSystems call; Update and ResetParticleSystems
		/// both handle that case.
		/// </summary>
		private List<ParticleSystemSettings> originalParticleSettings;

		[SerializeField]
		private float particleSystemEmissionRate = 3f;

		[SerializeField]
		private float particleSystemSizeMultiplier = 0.2f;

		protected virtual void Update()
		{
			if (originalParticleSettings != null && originalParticleSettings.Count > 0)
			{
				for (int i = 0; i < originalParticleSettings.Count; i++)
				{
					UpdateParticleSystem(originalParticleSettings[i]);
				}
			}
		}

		public void InitializeParticleSystems(List<ParticleSystem> particleSystems)
		{
			if (originalParticleSettings == null)
			{
				originalParticleSettings = new List<ParticleSystemSettings>();
			}
			for (int i = 0; i < particleSystems.Count; i++)
			{
				ParticleSystem pSys = particleSystems[i];
				ParticleSystemSettings particleSystemSettings = new ParticleSystemSettings(pSys);
				originalParticleSettings.Add(particleSystemSettings);
				ModifyParticleSystem(particleSystemSettings);
			}
		}

		public void ResetParticleSystems()
		{
			if (originalParticleSettings != null)
			{
				for (int i = 0; i < originalParticleSettings.Count; i++)
				{
					ParticleSystemSettings settings = originalParticleSettings[i];
					ResetParticleSystem(settings);
				}
				originalParticleSettings.Clear();
			}
		}

		private void ResetParticleSystem(ParticleSystemSettings settings)
		{
			// The module structs write through to the particle system, so assigning their
			// properties changes the system itself.
			ParticleSystem.EmissionModule emission = settings.psys.emission;
			ParticleSystem.MainModule main = settings.psys.main;
			emission.rateOverDistanceMultiplier = settings.rateOverDistanceMultiplier;
			main.scalingMode = settings.scalingMode;
			main.startSizeMultiplier = settings.startSizeMultiplier;
			// Clear removes particles that are already alive, so none keep the scaled size after
			// the reset.
			settings.psys.Clear();
		}

		private void ModifyParticleSystem(ParticleSystemSettings settings)
		{
			ParticleSystem.EmissionModule emission = settings.psys.emission;
			ParticleSystem.MainModule main = settings.psys.main;
			// Example with the default factors: a stored multiplier of 10 becomes 30, and a start
			// size multiplier of 1 becomes 0.2. Hierarchy scaling makes the system follow the
			// scale of its parent transforms.
			emission.rateOverDistanceMultiplier = settings.rateOverDistanceMultiplier * particleSystemEmissionRate;
			main.scalingMode = ParticleSystemScalingMode.Hierarchy;
			main.startSizeMultiplier = settings.startSizeMultiplier * particleSystemSizeMultiplier;
			settings.psys.EnableEmission(true);
		}

		private void UpdateParticleSystem(ParticleSystemSettings settings)
		{
			settings.psys.EnableEmission(true);
		}
	}
}
