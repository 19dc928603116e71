/*
 * Maps each poolable type to one ObjectPool, which CreateObject registers on first use;
 * ReturnObject gives an object back to the pool of its exact runtime type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Pooling
{
    public static class ObjectPoolManager
    {
        private static Dictionary<Type, IObjectPool> s_pools = new Dictionary<Type, IObjectPool>();

        public static void RegisterPool<T>()
            where T : IPoolObject, new()
        {
            var pool = new ObjectPool<T>();
            // Dictionary.Add throws if the type already has a pool, so only CreateObject's check
            // should lead here.
            s_pools.Add(typeof(T), pool);
        }

        public static T CreateObject<T>(Action<T> initializer = null)
            where T : IPoolObject, new()
        {
            if (!s_pools.ContainsKey(typeof(T)))
            {
                RegisterPool<T>();
            }

            var newObj = ((ObjectPool<T>)s_pools[typeof(T)]).Get();
            if (initializer != null)
            {
                // The initializer runs on recycled objects as well as new ones.
                initializer(newObj);
            }
            return newObj;
        }

        public static void ReturnObject(object obj)
        {
            if (obj != null)
            {
                IObjectPool pool = null;
                // Null objects, and objects whose exact runtime type has no pool (for example a
                // subclass of a pooled type), are ignored and never reused.
                if (s_pools.TryGetValue(obj.GetType(), out pool))
                {
                    pool.Free(obj);
                }
            }
        }
    }
}
