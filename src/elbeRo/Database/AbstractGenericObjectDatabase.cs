/*
 * Holds a serialized list of id-keyed ScriptableObject assets of one type and answers lookups by
 * id through a dictionary built from that list. The dictionary is built by Initialize or lazily on
 * the first id lookup, and only in play mode. Shutdown drops it, and the next lookup rebuilds it.
 * Count, index, search and enumeration calls read the serialized list directly, so they also work
 * outside play mode and also see null entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Exceptions;
using elbeRo.AssetVerifier.Attributes;

namespace elbeRo.Database
{
    public abstract class AbstractGenericObjectDatabase<T> : AbstractObjectDatabase, IEnumerable<T> where T : ScriptableObject, IIdAsset
    {
        [VerifyContiguous, SerializeField]
        private List<T> assets;

        /// <summary>
        /// Null until first built. IsInitialized reports exactly whether it exists, so Shutdown,
        /// which clears and releases it, leaves IsInitialized false.
        /// </summary>
        private Dictionary<string, T> cachedAssetDictionary;

        private Dictionary<string, T> CachedAssetDictionary
        {
            // Because the build is lazy, TryGetAsset works without an explicit Initialize call,
            // and works again after Shutdown.
            get
            {
                if (cachedAssetDictionary == null)
                {
                    BuildAssetDictionary();
                }
                return cachedAssetDictionary;
            }
        }

        public override Type ObjectType { get { return typeof(T); } }
        public override bool IsInitialized { get { return cachedAssetDictionary != null; } }
        protected AbstractGenericObjectDatabase() : base() { }

        /// <summary>
        /// Unity calls this when the asset loads; a fresh instance gets an empty list so counting
        /// and indexing never hit a null list.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (assets == null)
            {
                assets = new List<T>();
            }
        }

        private void BuildAssetDictionary()
        {
            if (Application.isPlaying)
            {
                cachedAssetDictionary = new Dictionary<string, T>();
                for (int i = 0; i < assets.Count; ++i)
                {
                    if (assets[i] != null)
                    {
                        // The indexer is used rather than Add, so two assets sharing an Id do not
                        // throw and the later one in the list wins: for [a(id x), b(id x)], x maps
                        // to b.
                        cachedAssetDictionary[assets[i].Id] = assets[i];
                    }
                }
            }
            else
            {
                // Outside play mode nothing is cached and this throws, so Initialize and id
                // lookups fail in the editor.
                throw new PlayingOnlyException();
            }
        }

        public override void Initialize()
        {
            BuildAssetDictionary();
        }

        public override void Shutdown()
        {
            if (cachedAssetDictionary != null)
            {
                cachedAssetDictionary.Clear();
                cachedAssetDictionary = null;
            }
        }

        /* Public methods */
        public override bool TryGetAsset(string id, out IIdAsset asset)
        {
            if (Application.isPlaying)
            {
                T localAsset;
                // A null id makes the dictionary throw ArgumentNullException.
                bool retVal = CachedAssetDictionary.TryGetValue(id, out localAsset);
                asset = localAsset;
                return retVal;
            }
            else
            {
                throw new PlayingOnlyException();
            }
        }

        public override int GetAssetCount()
        {
            // Null slots are counted too: for [a, null, b] this returns 3 while only 2 ids
            // resolve.
            return assets.Count;
        }

        public override IIdAsset GetAssetAt(int index)
        {
            return assets[index];
        }

        public override List<IIdAsset> FindAll(Predicate<IIdAsset> predicate)
        {
            int count = assets.Count;
            List<IIdAsset> foundAssets = new List<IIdAsset>();
            for (int i = 0; i < count; ++i)
            {
                // Null entries are passed to the predicate as well, so the predicate has to accept
                // null.
                if (predicate(assets[i]))
                {
                    foundAssets.Add(assets[i]);
                }
            }
            return foundAssets;
        }

        public override IIdAsset FindFirst(Predicate<IIdAsset> predicate)
        {
            int count = assets.Count;
            // List order decides which match comes back; null is returned when nothing matches.
            for (int i = 0; i < count; ++i)
            {
                if (predicate(assets[i]))
                {
                    return assets[i];
                }
            }
            return null;
        }

        public IIdAsset GetRandomAsset()
        {
            // Random.Range with int arguments excludes the maximum, so the index falls in
            // 0..count-1; a null slot can be returned.
            return assets[UnityEngine.Random.Range(0, GetAssetCount())];
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            // Yields the serialized list in order, null entries included.
            return assets.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return assets.GetEnumerator();
        }
    }
}
