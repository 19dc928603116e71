/*
 * List rented with Get and handed back by Dispose, which empties it through OnReturnedToPool; it
 * must not be used after Dispose, since a later Get may return it.
 */
using System;
using System.Collections.Generic;

namespace elbeRo.Pooling
{
    public class CachedList<T> : List<T>, IDisposable, IPoolObject
    {
        public CachedList()
        {
        }

        public static CachedList<T> Get()
        {
            return ObjectPoolManager.CreateObject<CachedList<T>>();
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
