using CYVATRA.Physics;
using elbeRo.Pooling;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The pool: a trigger box on the Water layer whose top is the surface (y = 30); Liquid floats
    /// and slows what swims in it, WaterSurface splashes when something enters or leaves it; at its
    /// ends (x ±80) a PhysicsRepellorArea pushes the dolphin back in.
    /// </summary>
    public static class Water
    {
        public const float Surface = 30f;

        public static void Build()
        {
            GameObject ripple, splash;
            using (Engine.Assets())
            {
                ripple = new GameObject("WaterRipple");
                ripple.AddComponent<ParticleSystem>().loop = false;
                splash = new GameObject("Splash");
                splash.AddComponent<ParticleSystem>().loop = false;
                splash.GetComponent<ParticleSystem>().startLifetime = 1f;
                splash.AddComponent<PoolParticleSystem>();
            }

            var water = new GameObject("Water");
            water.layer = LayerMask.NameToLayer("Water");
            var box = water.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, Surface / 2f, 0f);
            box.size = new Vector3(160f, Surface, 20f);
            water.AddComponent<Liquid>().Set("density", 1.25f).Set("viscosity", 2f);
            var surface = water.AddComponent<WaterSurface>();
            surface.WaterRipple = ripple;
            surface.EnterWaterSplashSmall = splash;
            surface.EnterWaterSplashMedium = splash;

            // The arena's sides: at each end of the pool an area pushes what reaches it back in.
            foreach (float side in new[] { -1f, 1f })
            {
                var end = new GameObject(side < 0f ? "PoolEndLeft" : "PoolEndRight");
                end.transform.position = new Vector3(side * 80f, 50f, 0f);
                var area = end.AddComponent<BoxCollider>();
                area.isTrigger = true;
                area.size = new Vector3(10f, 100f, 20f);
                end.AddComponent<PhysicsRepellorArea>().direction = new Vector3(-side, 0f, 0f);
            }
        }
    }
}
