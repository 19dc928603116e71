/*
 * Holds a particle system's rate-over-distance multiplier, scaling mode and start size multiplier,
 * captured at construction so AbstractBuoyancy.ResetParticleSystem can write them back.
 */
using UnityEngine;

namespace CYVATRA.Physics
{
	[System.Serializable]
	public struct ParticleSystemSettings
	{
		public ParticleSystem psys;
		public float rateOverDistanceMultiplier;
		public float startSizeMultiplier;
		public ParticleSystemScalingMode scalingMode;

		public ParticleSystemSettings(ParticleSystem particle)
		{
			psys = particle;
			var emission = psys.emission;
			var main = psys.main;
			rateOverDistanceMultiplier = emission.rateOverDistanceMultiplier;
			scalingMode = main.scalingMode;
			startSizeMultiplier = main.startSizeMultiplier;
		}
	}
}
