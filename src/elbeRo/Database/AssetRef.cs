using System;
using System.Runtime.Serialization;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// Serializes only the Id. The asset object is never serialized and is resolved again on the
    /// first read of Asset.
    /// </summary>
    [Serializable, DataContract]
    public class AssetRef<T> where T : ScriptableObject, IIdAsset
    {
        public AssetRef(T asset)
        {
            //sets private ID and Asset
            id = IdAsset.InvalidId;
            this.asset = asset;

            //if the asset is not null
            string temp;
            // A null or destroyed asset fails Unity's bool conversion and leaves the reference
            // holding InvalidId.
            if (asset)
            {
                //set the id to the Asset's id
                temp = asset.Id;
            }
            else
            {
                //else set the ID to invalid ID
                temp = IdAsset.InvalidId;
            }
            //set the id field directly so the asset is kept
            id = temp;
        }

        [NonSerialized, IgnoreDataMember]
        private T asset;

        [SerializeField, DataMember]
        private string id = IdAsset.InvalidId;

        public AssetRef(string id)
        {
            this.asset = null;
            this.id = id;
        }

        [IgnoreDataMember]
        public T Asset
        {
            get
            {
                // Resolves only while nothing is cached and the id is valid. A failed lookup
                // leaves asset null, so every later read tries again. The Data singleton is
                // preferred whenever it exists.
                if (asset == null && id != IdAsset.InvalidId)
                {
                    //if the Data singleton exists
                    if (Data.Instance)
                    {
                        //find the asset with the appropriate id through the deprecated Data singleton (this is for legacy purposes, deprecate soon)
                        Data.TryGetAsset(id, out asset);
                    }
                    else
                    {
                        //find the asset with the appropriate id through the runtime database
                        RuntimeDatabaseManager.TryGetAsset(id, out asset);
                    }
                }
                return asset;
            }

            set
            {
                //if the asset is null, set both asset and id to null
                if (value == null)
                {
                    asset = null;
                    id = IdAsset.InvalidId;
                }
                else
                {
                    //if the asset is not null, set both asset and id equal to associated values
                    asset = value;
                    id = asset.Id;
                }
            }
        }

        [IgnoreDataMember]
        public string Id
        {
            get
            {
                return id;
            }

            set
            {
                // Changing the id drops the cached asset so the next Asset read resolves the new
                // id.
                id = value;
                asset = null;
            }
        }

        public static implicit operator AssetRef<T>(T asset)
        {
            return new AssetRef<T>(asset);
        }

        public static implicit operator T(AssetRef<T> reference)
        {
            // A null reference throws here rather than converting to null.
            return reference.Asset;
        }
    }
}
