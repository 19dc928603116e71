/*
 * Reuses GameObject instances per prefab name. Instantiate pops an inactive instance from the
 * named pool or clones the prefab, then reactivates it, places it and records it as used.
 * ReturnToPool notifies the object, deactivates it, resets its transform to the prefab's, parents
 * it under the pool object and pushes it back. Pools are keyed by GameObject name, which is why
 * every clone is renamed to its prefab's name. Inspector-listed pools are filled in OnAwake, and
 * any other name gets an empty pool on demand. Components learn of a return through an
 * OnReturnedToPool message or a delegate registered with RegisterOnReturned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.Pooling
{
    /// <summary>
    /// One pool: the prefab its clones come from, how many clones OnAwake creates ahead for
    /// inspector-listed pools, and the stack of inactive instances.
    /// </summary>
    [System.Serializable]
    public class GameObjectPoolObject
    {
        /// <summary>
        /// Not serialized, so only prefab and count are saved; the stack is built at runtime by
        /// OnAwake or RegisterObject.
        /// </summary>
        [System.NonSerialized]
        public Stack<GameObject> freeInstances = new Stack<GameObject>();
        public GameObject prefab;
        public int preAllocationCount = 1;

        public GameObjectPoolObject(GameObject gameObject)
        {
            prefab = gameObject;
        }

        public GameObjectPoolObject()
        {
            prefab = null;
        }
    }

    [AddComponentMenu("elbeRo/Pooling/GameObjectPool")]
    public class GameObjectPool : AutoCreatedMonoBehaviourSingleton<GameObjectPool>
    {
        /// <summary>
        /// Keyed by name, not by prefab reference. A different prefab with the same name as a
        /// registered one is served clones of the registered prefab, because
        /// Instantiate(GameObject) registers again only when the name is unknown or its prefab is
        /// gone.
        /// </summary>
        private Dictionary<string, GameObjectPoolObject> objectPool = new Dictionary<string, GameObjectPoolObject>();
        /// <summary>
        /// Instances handed out and not yet returned. OnDestroy destroys them along with the free
        /// ones, and RemoveFromPool takes out one that is being destroyed elsewhere.
        /// </summary>
        private HashSet<GameObject> usedInstances = new HashSet<GameObject>();

        [SerializeField]
        private List<GameObjectPoolObject> poolObjects = new List<GameObjectPoolObject>();

        /// <summary>
        /// Only when the application is not shutting down, destroys every free and every used
        /// instance immediately, so none of them outlive the pool.
        /// </summary>
        protected override void OnDestroy()
        {
            if (!IsApplicationShuttingDown)
            {
                foreach (var pool in objectPool)
                {
                    foreach (var go in pool.Value.freeInstances)
                    {
                        ELBEROTools.DestroyImmediate(go, false);
                    }
                }
                foreach (var go in usedInstances)
                {
                    ELBEROTools.DestroyImmediate(go, false);
                }
            }

            base.OnDestroy();
        }

        /// <summary>
        /// A prefab seen for the first time gets an empty pool, so its first instance is always
        /// freshly created; so does one whose pool's prefab is gone (a scene template of a scene
        /// loaded again).
        /// </summary>
        public static GameObject Instantiate(GameObject prefab, Transform parent = null, Vector3? position = null, Quaternion? rotation = null, Vector3? localScale = null)
        {
            // Returns null if the prefab is null or destroyed, or if there is no pool instance.
            if (prefab && Instance)
            {
                GameObjectPoolObject pool = null;
                if (!Instance.objectPool.TryGetValue(prefab.name, out pool) || !pool.prefab)
                {
                    pool = RegisterObject(prefab, 0);
                }

                // Example: a prefab named Bullet, first call. RegisterObject(prefab, 0) adds an
                // empty Bullet pool, then the name overload finds no free instance and clones the
                // prefab.
                return Instantiate(prefab.name, parent, position, rotation, localScale);
            }

            return null;
        }

        /// <summary>
        /// Creates the pool for prefab.name with count inactive clones under the pool object. It
        /// replaces any pool already under that name, whose free instances the new entry does not
        /// hold.
        /// </summary>
        public static GameObjectPoolObject RegisterObject(GameObject prefab, int count = 1)
        {
            var result = new GameObjectPoolObject();
            result.prefab = prefab;

            var freeInstances = new Stack<GameObject>();
            for (var i = 0; i < count; i++)
            {
                var newInstance = GameObject.Instantiate(result.prefab) as GameObject;
                newInstance.hideFlags = prefab.hideFlags;
                // RectTransforms are reparented with SetParent, because Unity warns when the
                // parent property of a RectTransform is assigned.
                if (newInstance.transform is RectTransform)
                {
                    newInstance.transform.SetParent(Instance.cachedTransform);
                }
                else
                {
                    newInstance.transform.parent = Instance.cachedTransform;
                }
                ELBEROTools.SetActive(newInstance, false);
                // Unity names clones with a "(Clone)" suffix; resetting to the prefab name lets
                // ReturnToPool find this pool by name.
                newInstance.name = result.prefab.name;

                freeInstances.Push(newInstance);
            }
            result.freeInstances = freeInstances;
            Instance.objectPool[prefab.name] = result;
            return result;
        }

        /// <summary>
        /// Returns null when there is no pool instance or no pool under prefabName; this overload
        /// never registers a pool itself.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Transform parent = null, Vector3? position = null, Quaternion? rotation = null, Vector3? localScale = null)
        {
            GameObjectPoolObject pool = null;
            if (Instance && Instance.objectPool.TryGetValue(prefabName, out pool))
            {
                GameObject freeInstance = null;
                // Entries that Unity reports as destroyed are popped and discarded until a live
                // one turns up or the stack is empty.
                while (!freeInstance && pool.freeInstances.Count > 0)
                {
                    freeInstance = pool.freeInstances.Pop();
                }

                if (freeInstance)
                {
                    if (freeInstance.transform is RectTransform)
                    {
                        freeInstance.transform.SetParent(parent);
                    }
                    else
                    {
                        freeInstance.transform.parent = parent;
                    }
                    // Activating first lets OnEnable run on the reused components before the
                    // transform is set up.
                    ELBEROTools.SetActive(freeInstance, true);

                    // Any of scale, rotation and position that is left null falls back to the
                    // prefab's own value.
                    freeInstance.transform.localScale = (localScale ?? pool.prefab.transform.localScale);
                    freeInstance.transform.rotation = (rotation ?? pool.prefab.transform.rotation);
                    ApplyRectTransform(pool.prefab, freeInstance);
                    // Position is set after ApplyRectTransform, so the requested or prefab world
                    // position is what the instance keeps.
                    freeInstance.transform.position = (position ?? pool.prefab.transform.position);
                    
                    
                    // A reused instance gets no engine Awake or Start, so both are re-sent to
                    // every component that declares them. PoolParticleSystem relies on this to
                    // clear its isInPool flag.
                    freeInstance.BroadcastMessage("Awake", SendMessageOptions.DontRequireReceiver);
                    freeInstance.BroadcastMessage("Start", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    // Fresh-clone path: Unity runs Awake and Start itself, so nothing is
                    // broadcast.
                    freeInstance = GameObject.Instantiate(pool.prefab, position ?? pool.prefab.transform.position, rotation ?? pool.prefab.transform.rotation) as GameObject;
                    freeInstance.hideFlags = pool.prefab.hideFlags;
                    if (freeInstance.transform is RectTransform)
                    {
                        freeInstance.transform.SetParent(parent);
                    }
                    else
                    {
                        freeInstance.transform.parent = parent;
                    }
                    freeInstance.transform.localScale = (localScale ?? pool.prefab.transform.localScale);
                    freeInstance.name = prefabName;
                    ApplyRectTransform(pool.prefab, freeInstance);
                    freeInstance.transform.position = (position ?? pool.prefab.transform.position);
                }
                // Both paths record the instance as used; the HashSet ignores a repeat.
                Instance.usedInstances.Add(freeInstance);
                return freeInstance;
            }
            
            return null;
        }

        /// <summary>
        /// Copies rect settings from the prefab only when the instance has a RectTransform; other
        /// objects are left as they are.
        /// </summary>
        static void ApplyRectTransform(GameObject prefab, GameObject instance)
        {
            var instanceRect = instance.transform as RectTransform;
            if (instanceRect)
            {
                instanceRect.ApplyFrom(prefab.GetComponent<RectTransform>());
            }
        }

        /// <summary>
        /// Returns true when the object ends up in a free stack. Returns false, destroying the
        /// object, when there is no usable pool. During shutdown it returns false and leaves the
        /// object alone.
        /// </summary>
        public static bool ReturnToPool(GameObject go)
        {
            if (IsApplicationShuttingDown)
            {
                return false;
            }

            if (go)
            {
                GameObjectPoolObject pool = null;
                if (Instance)
                {
                    // An unknown name makes go itself the prefab of a new empty pool, so an object
                    // the pool never produced is kept rather than destroyed.
                    if (!Instance.objectPool.TryGetValue(go.name, out pool))
                    {
                        // Register object if it was not registered but was created before and not destroyed
                        pool = RegisterObject(go, 0);
                    }
                }

                // pool stays null only when no pool instance exists; such objects are destroyed at
                // the end.
                if (pool != null)
                {
                    // The message and the delegates run while the object is still active and in
                    // place, before any reset.
                    go.BroadcastMessage("OnReturnedToPool", SendMessageOptions.DontRequireReceiver);

                    if (delegates.ContainsKey(go))
                    {
                        delegates[go].DynamicInvoke(go);
                    }

                    // Deactivated after the broadcast, so a component that checks its own pooled
                    // flag in OnDisable, as PoolParticleSystem does, already sees the flag set.
                    ELBEROTools.SetActive(go, false);
                    // A pool whose prefab has been destroyed cannot supply reset values, so the
                    // object is destroyed instead.
                    if (!pool.prefab)
                    {
                        Debug.LogError("Tried to return GameObject to pool without prefab: " + go.name, go);
                        GameObject.Destroy(go);
                        return false;
                    }
                    if (go.transform is RectTransform)
                    {
                        go.transform.SetParent(Instance.cachedTransform);
                    }
                    else
                    {
                        go.transform.parent = Instance.cachedTransform;
                    }
                    // The transform takes the prefab's local scale and its world rotation and
                    // position.
                    go.transform.localScale = pool.prefab.transform.localScale;
                    go.transform.rotation = pool.prefab.transform.rotation;
                    go.transform.position = pool.prefab.transform.position;
                    go.name = pool.prefab.name;

                    // Apply clean up
                    go.ForEachComponent<Rigidbody>(body => 
                    {
                        if (!body.isKinematic)
                        {
                            body.velocity = Vector3.zero;
                            body.angularVelocity = Vector3.zero;
                        }
                    });

                    // Returning an already free object repeats the messages and resets above but
                    // does not push it twice, so one instance cannot sit on the stack twice.
                    if (!pool.freeInstances.Contains(go))
                    {
                        pool.freeInstances.Push(go);
                        Instance.usedInstances.Remove(go);
                    }
                    
                    return true;
                }
                else
                {
                    Debug.LogWarning(string.Format("There is no pool for {0}, destroying it!", go.name), go);
                }
            }

            // Reached when go is null or destroyed, and when there is no pool instance.
            GameObject.Destroy(go);
            return false;
        }

        /// <summary>
        /// Only forgets go as used, so the pool's OnDestroy will not destroy it again; free stacks
        /// are not touched.
        /// </summary>
        public static void RemoveFromPool(GameObject go)
        {
            Instance.usedInstances.Remove(go);
        }

        public static void PreSceneLoad()
        {
        }
        public delegate void PoolEventDelegate(GameObject go);
        
        /// <summary>
        /// Static, so registrations are kept per GameObject, apart from any pool instance; entries
        /// are dropped only by RemoveOnReturned.
        /// </summary>
        private static Dictionary<GameObject, Delegate> delegates = new Dictionary<GameObject, Delegate>();

        /// <summary>
        /// Several delegates for one object are combined into one multicast delegate, which
        /// ReturnToPool invokes with go, each delegate in the order registered.
        /// </summary>
        public static void RegisterOnReturned(GameObject go, PoolEventDelegate del)
        {
            if (delegates.ContainsKey(go))
            {
                delegates[go] = Delegate.Combine(delegates[go], del);
            }
            else
            {
                delegates[go] = del;
            }
        }
        public static void RemoveOnReturned(GameObject go, PoolEventDelegate del)
        {
            if (delegates.ContainsKey(go))
            {
                var d = Delegate.Remove(delegates[go], del);
                // Delegate.Remove yields null once the last delegate is gone; the key is then
                // dropped so ReturnToPool skips the object.
                if (d == null)
                {
                    delegates.Remove(go);
                }
                else
                {
                    delegates[go] = d;
                }
            }
        }
        
        /// <summary>
        /// True only while go sits in its pool's free stack, that is, returned and not handed out
        /// again. As in ReturnToPool, an unknown name registers a new empty pool with go as the
        /// prefab, so this check has that side effect.
        /// </summary>
        public static bool Contains(GameObject go)
        {
            if (go)
            {
                GameObjectPoolObject pool = null;
                if (Instance)
                {
                    if (!Instance.objectPool.TryGetValue(go.name, out pool))
                    {
                        // Register object if it was not registered but was created before and not destroyed
                        pool = RegisterObject(go, 0);
                    }
                }
                if (pool != null)
                {
                    return pool.freeInstances.Contains(go);
                }
            }

            return false;
        }

        #region MonoBehaviour implementation

        protected override void OnAwake ()
        {
            base.OnAwake ();

            // Create runtime pool object collection
            poolObjects = poolObjects.Where(p => p.prefab != null).ToList();
            // Entries with a null prefab were dropped above because pools are keyed by
            // prefab.name. Each listed prefab gets preAllocationCount clones (for example 3 gives
            // three), made through the static Instantiate, which finds the entry just registered,
            // and then parked inactive under the pool object.
            foreach (var pool in poolObjects)
            {
                objectPool[pool.prefab.name] = pool;
                var freeInstances = new Stack<GameObject>();
                for (var i = 0; i < pool.preAllocationCount; i++)
                {
                    var newInstance = GameObjectPool.Instantiate(pool.prefab) as GameObject;
                    newInstance.transform.parent = cachedTransform;
                    ELBEROTools.SetActive(newInstance, false);
                    newInstance.name = pool.prefab.name;

                    freeInstances.Push(newInstance);
                }
                // The new stack goes into the entry only after the loop, so the Instantiate calls
                // above never pop the instances being prepared.
                pool.freeInstances = freeInstances;
            }
        }

        #endregion
    }
}
