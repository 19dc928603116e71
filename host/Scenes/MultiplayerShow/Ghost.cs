using CYVATRA.Game.Dolphin;
using CYVATRA.Multiplayer;
using CYVATRA.Physics;
using UnityEngine;

namespace Host.Scenes.MultiplayerShow
{
    /// <summary>
    /// The ghost dolphin the player races: a dolphin's body (rigidbody, capsule, buoyancy,
    /// bending) with a trigger sphere around it, its bumper, which meets the player
    /// (Ghost.OnTriggerEnter); GhostControls moves it along its recording and GhostSpawner dresses
    /// it in the recording's costume. It floats on the right until the first trickset brings it
    /// to its side's spawn.
    /// </summary>
    public static class Ghost
    {
        public static void Build()
        {
            var go = new GameObject("Ghost");
            go.transform.position = new Vector3(15f, Level.Water.Surface - 1f, 0f);
            go.AddComponent<Rigidbody>();
            go.AddComponent<CapsuleCollider>();
            var bumper = new GameObject("Bumper");
            bumper.transform.SetParent(go.transform, false);
            var reach = bumper.AddComponent<SphereCollider>();
            reach.isTrigger = true;
            reach.radius = 1.5f;
            go.AddComponent<Buoyancy>().volume = 1f;
            go.AddComponent<DolphinCostume>();
            go.AddComponent<DolphinBend>().useDance = false;
            go.AddComponent<DolphinBendController>();
            go.AddComponent<GhostControls>();
            go.AddComponent<GhostSpawner>();
            go.AddComponent<CYVATRA.Multiplayer.Ghost>();
        }
    }
}
