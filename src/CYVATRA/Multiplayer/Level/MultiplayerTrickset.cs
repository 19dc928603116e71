using elbeRo;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Singleton;
using CYVATRA.Multiplayer.Level;
using CYVATRA.Physics;
using CYVATRA.Show;
using CYVATRA.Show.Tricks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Application = UnityEngine.Application;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Debug = UnityEngine.Debug;
using Coroutine = elbeRo.General.Coroutine;
using CYVATRA.Game.Dolphin;
using CYVATRA.Game;

namespace CYVATRA.Multiplayer.Level
{
    /// <summary>
    /// Defines a multiplayer trickset, spawning left and right player on fixed locations
    /// </summary>
    [AddComponentMenu("CYVATRA/Multiplayer/MultiplayerTrickset")]
    public class MultiplayerTrickset : Trickset
    {
        /// <summary>
        /// Returns the multiplayer trickset save path
        /// </summary>
        /// <returns></returns>
        public static string GetSavePath {
            // In the editor, Application.dataPath is the project's Assets folder, giving
            // ".../Assets/Multiplayer/Prefabs/Tricksets".
            get {
                string path = Path.Combine(Application.dataPath, "Multiplayer");
                path = Path.Combine(path, "Prefabs");
                path = Path.Combine(path, "Tricksets");
                return path;
            }
        }

        [SerializeField]
        [Tooltip("The position where the left player should be placed before trickset spawns")]
        private Vector3 leftPlayerPosition = new Vector3(-15f, 40f, 0f);
        [Tooltip("The position where the right player should be placed before trickset spawns")]
        [SerializeField]
        private Vector3 rightPlayerPosition = new Vector3(15f, 40f, 0f);
        [SerializeField]
        private List<Show.Tricks.TricksetElement> trickPrefabs = new List<TricksetElement>();

        /// <summary>
        /// Keeps a List of the instantiated tricks
        /// </summary>
        private List<GameObject> trickInstances = new List<GameObject>();

        /// <summary>
        /// Multiplayer tricksets never spawn bonus fish
        /// </summary>
        public override bool ShouldSpawnBonusFish {
            get { return false; }
        }

        /// <summary>
        /// Gets the <see cref="TricksetElement"/> prefabs
        /// </summary>
        public override List<TricksetElement> TrickPrefabs {
            get { return trickPrefabs; }
        }

        /// <summary>
        /// Gets and sets the position where the left player should be placed before trickset is enabled
        /// </summary>
        public Vector3 LeftPlayerPosition {
            get { return leftPlayerPosition; }
            set { leftPlayerPosition = value; }
        }

        /// <summary>
        /// Gets and sets the position where the right player should be placed before trickset is enabled
        /// </summary>
        public Vector3 RightPlayerPosition {
            get { return rightPlayerPosition; }
            set { rightPlayerPosition = value; }
        }

        /// <summary>
        /// Gets a flag indicating whether the current trickset is destroyed
        /// </summary>
        public override bool IsDestroyed {
            // Derived from the tracked instances, and the setter ignores writes. Instances leave
            // the list only when their delayed destroy runs, so this stays false until the last
            // one is gone.
            get { return trickInstances.Count == 0; }
            protected set { }
        }

        /// <summary>
        /// Instantiates the tricks with a coroutine and optional tween
        /// </summary>
        /// <param name="tween"></param>
        public override void Instantiate(bool tween, Action onComplete = null) {
            // Returns at once. onComplete fires one frame after the tricks are spawned.
            Coroutine.Create(SpawnTricks(tween, onComplete));
        }

        /// <summary>
        /// Activates this trickset
        /// </summary>
        public override void Activate() {
            base.Activate();

            // Swap buoyancy around
            FollowPan cameraTarget = Camera.main.GetComponent<FollowPan>();
            // Nothing is switched unless the main camera has a FollowPan.
            if(cameraTarget != null) {
                Dolphin dolphin = MonoBehaviourSingleton<Dolphin>.Instance;
                Ghost ghost = MonoBehaviourSingleton<Ghost>.Instance;

                // The local dolphin gets full physics. The ghost is made kinematic, without
                // gravity or buoyancy, so physics does not move it.
                dolphin.Buoyancy.EnableBuoyancy = true;
                dolphin.Buoyancy.Reset();
                dolphin.BendController.Reset();
                dolphin.CachedRigidbody.useGravity = true;
                dolphin.CachedRigidbody.isKinematic = false;

                ghost.Buoyancy.EnableBuoyancy = false;
                ghost.Buoyancy.Reset();
                ghost.BendController.Reset();
                ghost.CachedRigidbody.useGravity = false;
                ghost.CachedRigidbody.isKinematic = true;
            }
        }

        /// <summary>
        /// Destroys all instantiated tricks that were spawned by this trickset
        /// </summary>
        public override void DestroyTricks(bool tween, float time) {
            if(!IsDestroyed) {
                // Drops entries whose objects were already destroyed elsewhere.
                trickInstances.RemoveAll(o => o == null);
                int length = trickInstances.Count;
                for(int i = length - 1; i >= 0; i--) {
                    GameObject go = trickInstances[i];
                    if(go) {
                        float fadeDelay = 0f;
                        if(tween) {
                            Obstacle[] obstacles = go.GetComponentsInChildren<Obstacle>();
                            for(int a = obstacles.Length - 1; a >= 0; a--) {
                                Obstacle obstacle = obstacles[a];
                                fadeDelay = Mathf.Max(fadeDelay, obstacle.FadeDelay);
                                obstacle.FadeAndDestroy(false);
                            }
                        }

                        // Example: with tween on, obstacle fade delays of 0.5 and 1.2 and a time
                        // of 0.8 give 1.2 s. Without tween, only time is used.
                        float destroyDelay = Mathf.Max(fadeDelay, time);
                        Coroutine.WaitForSeconds(destroyDelay, () => {
                            trickInstances.Remove(go);
                            Destroy(go);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Spawns the tricks in a coroutine
        /// </summary>
        /// <param name="tween"></param>
        /// <returns></returns>
        private IEnumerator SpawnTricks(bool tween, Action onComplete = null) {
            // Clears tricks from any earlier spawn with no fade and no extra delay.
            DestroyTricks(false, 0f);
            int prefabCount = TrickPrefabs.Count;
            for(int i = 0; i < prefabCount; i++) {
                TricksetElement tricksetElement = TrickPrefabs[i];
                if(tricksetElement.Prefab) {
                    // Position and rotation are world values given to Instantiate. Setting
                    // transform.parent keeps the world pose, and scale is then applied as local
                    // scale.
                    var prefab = Instantiate(tricksetElement.Prefab, tricksetElement.Position, tricksetElement.Rotation) as GameObject;
                    prefab.transform.parent = cachedTransform;
                    prefab.transform.localScale = tricksetElement.Scale;

                    AbstractPhysicsObstacle trickPhysics = prefab.GetComponentInChildren<AbstractPhysicsObstacle>();
                    if(trickPhysics) {
                        trickPhysics.Initialize(tricksetElement.Position, tricksetElement.Rotation, tricksetElement.Scale);
                    }

                    // Outside play mode, instances are not tracked, so IsDestroyed stays true and
                    // DestroyTricks will not remove them.
                    if(Application.isPlaying) {
                        trickInstances.Add(prefab);
                        var buoys = prefab.GetComponentsInChildren<Buoyancy>(true);
                        for(int k = 0, l = buoys.Length; k < l; k++) {
                            Buoyancy buoy = buoys[k];
                            // Mass and volume scale by Scale.x alone. For example, Scale.x = 2
                            // doubles both.
                            buoy.GetComponent<Rigidbody>().mass *= tricksetElement.Scale.x;
                            buoy.volume *= tricksetElement.Scale.x;
                        }

                        if(Application.isPlaying) {
                            // Each trick's hierarchy gets OnCreate with the tween flag, and
                            // objects without a receiver are skipped.
                            prefab.BroadcastMessage("OnCreate", tween, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
                else Debug.LogWarning("Trickset Prefab " + i + " is null: " + name);
            }
            yield return null;
            if(onComplete != null)
                onComplete();
        }

        /// <summary>
        /// Multiplayer tricksets don't support any audience bonus
        /// </summary>
        /// <returns></returns>
        public override AudienceBonusData GetAudienceBonus() {
            return new AudienceBonusData();
        }
    }
}
