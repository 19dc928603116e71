using UnityEngine;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for particle systems.
    /// </summary>
    public static class ParticleSystemExtensions
    {
        /// <summary>
        /// Switches the emission module on or off; particles already emitted live on.
        /// </summary>
        public static void EnableEmission(this ParticleSystem particleSystem, bool enable)
        {
            ParticleSystem.EmissionModule emission = particleSystem.emission;
            emission.enabled = enable;
        }
    }
}
