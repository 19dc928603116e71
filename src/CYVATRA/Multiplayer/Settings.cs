/*
 * Serves multiplayer tuning values through static properties that all read one shared Settings
 * object, loaded from Resources on the first read of any property and cached after that. When the
 * asset is absent, a fresh instance carrying the field initializers is used, so for example
 * GhostCollision is true, BounceForce is 10 and DelayTricksetStart is 1 second.
 */
using CYVATRA.Multiplayer.Score;
using UnityEngine;

namespace CYVATRA.Multiplayer
{
    /// <summary>
    /// Tuning of the multiplayer parties, read from the Resources asset "MultiplayerSettings".
    /// Without that asset a default instance is used.
    /// </summary>
    public class Settings : ScriptableObject
    {
        private static Settings instance;

        [SerializeField]
        [Tooltip("Whether the ghost and the player bounce off each other")]
        private bool ghostCollision = true;
        [SerializeField]
        [Tooltip("Impulse given to the slower of the two on contact")]
        private float bounceForce = 10f;
        [SerializeField]
        [Tooltip("Ghost data of another version is not loaded")]
        private int version = 1;
        [SerializeField]
        private bool randomTricksetOrder = true;
        [SerializeField]
        [Tooltip("Move both players to their spawn positions before every trickset, not only the first")]
        private bool prepareTricksets = false;
        [SerializeField]
        [Tooltip("Seconds between reaching the spawn positions and the trickset start")]
        private float delayTricksetStart = 1f;
        [SerializeField]
        private bool showGhostCombo = true;
        /// <summary>
        /// Coins won per match result, indexed by <see cref="MatchResult"/>: Win, Draw, Fail.
        /// </summary>
        [SerializeField]
        private int[] matchCoinRewards = { 500, 200, 50 };

        private static Settings Instance
        {
            get
            {
                // Unity's object truth test is used, so a cached instance that has been destroyed
                // also counts as missing and the load is tried again.
                if (!instance)
                {
                    instance = Resources.Load<Settings>("MultiplayerSettings");
                    if (!instance)
                    {
                        instance = CreateInstance<Settings>();
                        // The fallback is hidden and never saved, so it shows in no hierarchy and
                        // is never written to disk.
                        instance.hideFlags = HideFlags.HideAndDontSave;
                    }
                }
                return instance;
            }
        }

        public static bool GhostCollision { get { return Instance.ghostCollision; } }
        public static float BounceForce { get { return Instance.bounceForce; } }
        public static int Version { get { return Instance.version; } }
        public static bool RandomTricksetOrder { get { return Instance.randomTricksetOrder; } }
        public static bool PrepareTricksets { get { return Instance.prepareTricksets; } }
        public static float DelayTricksetStart { get { return Instance.delayTricksetStart; } }
        /// <summary>
        /// The caller receives the array itself, so writing an element changes the reward for every
        /// later reader; with the default order, MatchCoinRewards[1] gives 200 for a draw.
        /// </summary>
        public static int[] MatchCoinRewards { get { return Instance.matchCoinRewards; } }

        /// <summary>
        /// Switchable at runtime (developer console); the change is not saved to the asset.
        /// </summary>
        public static bool ShowGhostCombo
        {
            get { return Instance.showGhostCombo; }
            // Setting also triggers the load when nothing is cached yet, and the new value lasts
            // only while this instance stays cached.
            set { Instance.showGhostCombo = value; }
        }
    }
}
