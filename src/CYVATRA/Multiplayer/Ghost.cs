/*
 * Represents another player's dolphin as a singleton IPlayerAgent whose player data comes from
 * GhostManager. OnAwake caches the physics, control, bend and spawner components. Initialize,
 * which needs those cached parts, applies the ghost's costume through the spawner and then
 * initializes the controls. When ghost collision is enabled, a trigger contact with another agent
 * bounces the slower side away, and the ghost bounces on equal speeds. ToggleAllTweens pauses or
 * resumes every tween on the ghost's transform.
 */
using elbeRo.Pooling;
using elbeRo.Singleton;
using CYVATRA.Game;
using CYVATRA.Game.Dolphin;
using CYVATRA.Physics;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    [AddComponentMenu("CYVATRA/Multiplayer/Ghost")]
    [RequireComponent(typeof(DolphinBendController))]
    [RequireComponent(typeof(DolphinBend))]
    [RequireComponent(typeof(GhostControls))]
    [RequireComponent(typeof(DolphinCostume))]
    [RequireComponent(typeof(Buoyancy))]
    [RequireComponent(typeof(Rigidbody))]
    public class Ghost : WeakMonoBehaviourSingleton<Ghost>, IPlayerAgent
    {
        public GameObject collectEffect;

        /// <summary>
        /// Not stored. Each read takes the current ghost player data from GhostManager.
        /// </summary>
        public PlayerData Player { get { return GhostManager.CurrentGhostPlayerData; } }
        public GhostSpawner Spawner { get; private set; }
        public Buoyancy Buoyancy { get; private set; }
        public GhostControls Controls { get; private set; }
        public DolphinCostume Costume { get; set; }
        public DolphinBend Bend { get; private set; }
        public DolphinBendController BendController { get; private set; }
        public Rigidbody CachedRigidbody { get; private set; }
        public GameObject CachedGameObject { get { return cachedGameObject; } }
        public Transform CachedTransform { get { return cachedTransform; } }

        /// <summary>
        /// Explicit implementations expose the concrete controls and spawner through the interface
        /// types.
        /// </summary>
        IPlayerControls IPlayerAgent.Controls { get { return Controls; } }
        IPlayerSpawner IPlayerAgent.Spawner { get { return Spawner; } }

        protected override void OnAwake()
        {
            base.OnAwake();

            Buoyancy = GetComponent<Buoyancy>();
            Controls = GetComponent<GhostControls>();
            Bend = GetComponentInChildren<DolphinBend>();
            BendController = GetComponentInChildren<DolphinBendController>();
            CachedRigidbody = GetComponent<Rigidbody>();
            Spawner = GetComponent<GhostSpawner>();
        }

        void OnTriggerEnter(Collider other)
        {
            if (Settings.GhostCollision)
            {
                // Searches the collider's parents, so hitting any child collider of an agent
                // counts as hitting that agent.
                IPlayerAgent player = other.GetComponentInParent<IPlayerAgent>();
                if (player != null)
                {
                    // Unit vector pointing from the other agent toward the ghost.
                    Vector3 direction = (cachedTransform.position - player.CachedTransform.position).normalized;

                    // Example: a ghost speed of 12 against a costume speed of 10 gives 2, so the
                    // other agent is pushed away from the ghost. At equal speeds the difference is
                    // 0, so the ghost bounces away instead.
                    float speedDifferenceWithBoost = GhostManager.CurrentGhostData.Speed - player.Player.PlayerCostume.Speed;
                    if (speedDifferenceWithBoost > 0)
                    {
                        player.Controls.Bounce(-direction * Settings.BounceForce);
                    }
                    else
                    {
                        Controls.Bounce(direction * Settings.BounceForce);
                    }
                    Debug.Log(string.Format("{0} (Speed: {1}) bounced into {2} (Speed: {3})", name, GhostManager.CurrentGhostData.Speed, player.CachedGameObject.name, player.Player.PlayerCostume.Speed));
                }
            }

        }

        public void Initialize(GhostData ghostData)
        {
            Spawner.SetCostume(ghostData.CostumeId, ghostData.Equip);
            Controls.Initialize();
        }

        void OnCollected(GameObject go)
        {
            // Takes a pooled effect and places it where the collected object is.
            GameObject effect = GameObjectPool.Instantiate(collectEffect);
            effect.transform.position = go.transform.position;
        }

        /// <summary>
        /// Only tweens whose target is the cached transform are affected.
        /// </summary>
        public void ToggleAllTweens(bool play)
        {
            var tweens = Go.tweensWithTarget(cachedTransform);
            for (int i = 0; i < tweens.Count; i++)
            {
                if (play)
                {
                    tweens[i].play();
                }
                else
                {
                    tweens[i].pause();
                }
            }
        }
    }
}
