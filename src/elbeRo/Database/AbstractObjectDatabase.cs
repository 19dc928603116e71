/*
 * Non-generic base for asset databases. It lets a manager keep databases of different asset types
 * in one list, key them by ObjectType, and call Initialize, Shutdown and the id, index and
 * predicate queries without knowing the asset type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Database
{
    public abstract class AbstractObjectDatabase : ScriptableObject, IObjectDatabase
    {
        public abstract Type ObjectType { get; }
        public abstract bool IsInitialized { get; }

        protected AbstractObjectDatabase() : base() { }
        public abstract bool TryGetAsset(string id, out IIdAsset asset);
        public abstract int GetAssetCount();
        public abstract IIdAsset GetAssetAt(int index);
        public abstract List<IIdAsset> FindAll(Predicate<IIdAsset> predicate);
        public abstract IIdAsset FindFirst(Predicate<IIdAsset> predicate);
        public abstract void Initialize();
        public abstract void Shutdown();
    }
}
