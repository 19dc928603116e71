using CYVATRA.Game.Dolphin;
using CYVATRA.Physics;
using elbeRo.Platform.Social.Achievements;
using elbeRo.Rendering;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host.Scenes.Level
{
    /// <summary>
    /// The player's dolphin, just under the surface: its body (rigidbody, capsule, buoyancy), its
    /// controls with the four schemes (ConfigGlobals "Scheme" picks one), the spawner that puts
    /// the selected costume on, bending and one dance; beside it the achievements that a huge jump reports to.
    /// </summary>
    public static class Dolphin
    {
        public static void Build()
        {
            GameObject swipeTrail;
            using (Engine.Assets())
            {
                swipeTrail = new GameObject("SwipeTrail");
                swipeTrail.AddComponent<ExtendedTrailRenderer>();
            }

            var go = new GameObject("Dolphin");
            go.transform.position = new Vector3(0f, Water.Surface - 1f, 0f);
            go.AddComponent<Rigidbody>();
            go.AddComponent<CapsuleCollider>();
            go.AddComponent<AudioSource>();
            go.AddComponent<Buoyancy>().volume = 1f;
            go.AddComponent<PhysicsSleep>();
            go.AddComponent<DolphinCostume>();
            go.AddComponent<DolphinBend>().danceAnimations = new[]
            {
                new DolphinAnimation { name = "backflip", animation = new AnimationClip { name = "backflip", length = 4f }, type = DanceType.Backflip, score = 100 },
            };
            go.AddComponent<DolphinBendController>();
            go.AddComponent<DolphinControls>()
                .Set("swipeControl", new DolphinSwipeControl { SwipeTrailPrefab = swipeTrail })
                .Set("jointControl", new DolphinJointControl { SwipeTrailPrefab = swipeTrail });
            go.AddComponent<DolphinSpawner>();
            go.AddComponent<CYVATRA.Game.Dolphin.Dolphin>();

            var hugeJump = ScriptableObject.CreateInstance<SerializedAchievement>().Set("id", "HugeJump").Set("gameServicesId", "HugeJump");
            SceneSetup.Create<CYVATRAAchievementsManager>("AchievementsManager").Set("achievements", new SerializedAchievement[] { hugeJump });
        }
    }
}
