/*
 * A trickset built from a serialized list of prefab placements. SpawnTricks runs as a coroutine:
 * it clears earlier instances, places each prefab under this transform, and scales buoyant bodies
 * by the placement's X scale. It then broadcasts OnCreate and waits until every IAnimatedObjective
 * is ready before calling onComplete. DestroyTricks lets obstacles fade out and destroys each
 * instance after a delay. IsDestroyed is read from the list of tracked instances. The audience
 * bonus comes from the elapsed audience time, looked up against fixed time thresholds.
 */
using elbeRo;
using elbeRo.General;
using elbeRo.Extensions;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CYVATRA.Show.Tricks;
using CYVATRA.Physics;
using CYVATRA.Game.Dolphin;
using CYVATRA.Level;
using CYVATRA.UI;
using System.IO;

namespace CYVATRA.Show.Tricks
{
    [AddComponentMenu("CYVATRA/Level/ObstacleTrickset")]
    public class ObstacleTrickset : Trickset
    {
        [SerializeField]
        private List<TricksetElement> trickPrefabs = new List<TricksetElement>();
        private List<GameObject> trickInstances = new List<GameObject>();

        /// <summary>
        /// Resolves to Application.dataPath/Game/Prefabs/Tricksets. This static property hides the
        /// base Trickset.GetSavePath.
        /// </summary>
        public static string GetSavePath
        {
            get
            {
                string path = Path.Combine(Application.dataPath, "Game");
                path = Path.Combine(path, "Prefabs");
                path = Path.Combine(path, "Tricksets");

                return path;
            }
        }

        public override List<TricksetElement> TrickPrefabs
        {
            get
            {
                return trickPrefabs;
            }
            set
            {
                trickPrefabs = value;
            }

        }

        /// <summary>
        /// Each key is an upper time bound. GetAudienceBonus takes the first entry, in enumeration
        /// order, whose key is at least the elapsed time, so the entries are listed in ascending
        /// key order.
        /// </summary>
        static Dictionary<float, AudienceBonusData> bonusList = new Dictionary<float, AudienceBonusData>
    {  
            {5f,	new AudienceBonusData("Perfect", 10) },
	    {8f,	new AudienceBonusData("Spectacular", 8) },
	    {10f,	new AudienceBonusData("Fantastic", 6) },
	    {11f,	new AudienceBonusData("Awesome", 4) },
	    {12f,	new AudienceBonusData("GoodWork", 2) },
	    {13f,	new AudienceBonusData("Nice", 1) },
	    {14f,   new AudienceBonusData("AudienceLeft", -1) },
	    {15f,	new AudienceBonusData("AudienceLeft", -2) },
	    {16f,	new AudienceBonusData("AudienceLeft", -4) }, 
	    {18f,	new AudienceBonusData("AudienceLeft", -6) }, 
	    {20f,	new AudienceBonusData("AudienceLeft", -8) }, 
	    {25f,	new AudienceBonusData("AudienceLeft", -10) }, 
        };
        

        /// <summary>
        /// True only for a positive bonus. An elapsed time of 12 gives GoodWork (2), so bonus fish
        /// spawn; 14 gives -1, so none spawn.
        /// </summary>
        public override bool ShouldSpawnBonusFish
        {
            get
            {
                var bonus = GetAudienceBonus();

                return bonus.bonus > 0.5f;
            }
        }

        /// <summary>
        /// Reads as destroyed whenever no instances are tracked, including before the first spawn.
        /// The setter ignores writes.
        /// </summary>
        public override bool IsDestroyed
        {
            get
            {
                return trickInstances.Count == 0;
            }
            protected set
            { }
        }

        /// <summary>
        /// Returns at once. onComplete runs later, once SpawnTricks finds every objective ready.
        /// </summary>
        public override void Instantiate(bool tween, System.Action onComplete = null)
        {
            elbeRo.General.Coroutine.Create(SpawnTricks(tween, onComplete));
        }

        public override void Activate()
        {
            base.Activate();

            // Dolphin physics are turned back on only when the main camera carries a FollowPan.
            var followPan = Camera.main.GetComponent<FollowPan>();

            if (followPan != null)
            {
                CYVATRA.Game.Dolphin.Dolphin.Instance.Buoyancy.EnableBuoyancy = true;
                CYVATRA.Game.Dolphin.Dolphin.Instance.Buoyancy.Reset();
                CYVATRA.Game.Dolphin.Dolphin.Instance.BendController.Reset();

                CYVATRA.Game.Dolphin.Dolphin.Instance.CachedRigidbody.useGravity = true;
                CYVATRA.Game.Dolphin.Dolphin.Instance.CachedRigidbody.isKinematic = false;
            }
        }

        public override void DestroyTricks(bool tween, float time)
        {
            if (!IsDestroyed)
            {
                // Drops entries that Unity has already destroyed, which compare equal to null.
                trickInstances.RemoveAll(o => o == null);

                int i = trickInstances.Count;

                while (--i >= 0)
                {
                    var go = trickInstances[i];

                    if (go)
                    {
                        var delay = 0f;
                        if (tween)
                        {
                            var trickObjects = go.GetComponentsInChildren<Obstacle>(true);

                            var j = trickObjects.Length;
                            // Let each trick object in this trick play their fades
                            while (--j >= 0)
                            {
                                var obstacle = trickObjects[j];

                                // The wait for this trick is the longest FadeDelay among its
                                // obstacles.
                                delay = Mathf.Max(delay, obstacle.FadeDelay);

                                obstacle.FadeAndDestroy(false);
                            }
                        }

                        // With a longest fade of 0.8 and a time of 0.5, the instance is destroyed
                        // after 0.8 seconds. It stays in trickInstances until then, so IsDestroyed
                        // remains false while fades run.
                        float actualDelay = Mathf.Max(delay, time);

                        elbeRo.General.Coroutine.WaitForSeconds(actualDelay, () =>
                        {
                            trickInstances.Remove(go);

                            GameObject.Destroy(go);
                        });
                    }
                }
            }
        }

        IEnumerator SpawnTricks(bool tween, System.Action onComplete)
        {
            // Clears any previous instances without fades before placing new ones.
            DestroyTricks(false, 0);

            var prefabLen = trickPrefabs.Count;

            for (int i = 0; i < prefabLen; i++)
            {
                var prefabElement = trickPrefabs[i];

                if (prefabElement.Prefab)
                {
                    // The instance is created at the element's position and then parented, so
                    // Position and Rotation act as world-space values.
                    var instance = Instantiate(prefabElement.Prefab, prefabElement.Position, prefabElement.Rotation) as GameObject;
                    instance.transform.parent = cachedTransform;
                    // Scale is applied after parenting, so it is relative to this trickset's
                    // transform.
                    instance.transform.localScale = prefabElement.Scale;

                    var physicsScript = instance.GetComponentInChildren<AbstractPhysicsObstacle>();

                    if (physicsScript)
                    {
                        // Physics obstacles receive the same placement for their own setup.
                        physicsScript.Initialize(prefabElement.Position, prefabElement.Rotation, prefabElement.Scale);
                    }

                    // Outside play mode, instances are placed but not tracked, buoyancy is left
                    // untouched, no OnCreate is sent, and onComplete is never called.
                    if (Application.isPlaying)
                    {
                        trickInstances.Add(instance);

                        var buoyancies = instance.GetComponentsInChildren<Buoyancy>(true);

                        for (int j = buoyancies.Length, k = 0; k < j; k++)
                        {
                            var buoyancy = buoyancies[k];

                            // Mass and volume scale with the X scale only. At Scale.x 2, a mass of
                            // 3 becomes 6.
                            buoyancy.GetComponent<Rigidbody>().mass = buoyancy.GetComponent<Rigidbody>().mass * prefabElement.Scale.x;
                            buoyancy.volume = buoyancy.volume * prefabElement.Scale.x;
                        }

                        // Passes the tween flag to every component that has an OnCreate method;
                        // components without one are skipped.
                        instance.BroadcastMessage("OnCreate", tween,
                            SendMessageOptions.DontRequireReceiver);
                    }
                }
                else
                {
                    Debug.LogWarning("Trickset Prefab " + i + " is null: " + name);
                }
            }

            if (Application.isPlaying)
            {
                // Wait until all objects in all tricks are ready to be animated
                var objectives = cachedGameObject.GetComponentsInChildren<IAnimatedObjective>(true);
                var count = objectives.Length;
                // Checks each frame until all objectives found under the trickset report IsReady,
                // including inactive ones.
                yield return new WaitWhile(() =>
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (!objectives[i].IsReady) return true;
                    }

                    return false;
                });

                // Our method is complete
                if (onComplete != null) onComplete();
            }
        }

        public override AudienceBonusData GetAudienceBonus()
        {
            var elapsedTime = LevelManager.CurrentLevelController.CurrentObjectives.GetAudienceTime(false);

            // For an elapsed time of 9.2, the first key at or above it is 10, which gives
            // Fantastic (6).
            foreach (var item in bonusList)
            {
                if (elapsedTime <= item.Key)
                {
                    return item.Value;
                }
            }

            // Reached only when the elapsed time is past every key. The largest key, 25, is used,
            // so 30 seconds gives -10.
            var maxKey = 0f;
            foreach (var item in bonusList)
            {
                if (item.Key >= maxKey)
                {
                    maxKey = item.Key;
                }
            }

            return bonusList[maxKey];
        }
    }
}
