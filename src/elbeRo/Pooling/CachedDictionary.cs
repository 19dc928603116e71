/*
 * Dictionary that is rented with Get from ObjectPoolManager and handed back by Dispose, for
 * example at the end of a using block; returning it calls OnReturnedToPool, which empties it for
 * the next Get.
 */
using System;
using System.Collections.Generic;

namespace elbeRo.Pooling
{
    public class CachedDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDisposable, IPoolObject
    {
        public CachedDictionary()
        {
        }

        public static CachedDictionary<TKey, TValue> Get()
        {
            return ObjectPoolManager.CreateObject<CachedDictionary<TKey, TValue>>();
        }

        public void OnReturnedToPool()
        {
            Clear();
        }

        #region IDisposable Implementation

        public void Dispose()
        {
            ObjectPoolManager.ReturnObject(this);
        }

        #endregion
    }
}
