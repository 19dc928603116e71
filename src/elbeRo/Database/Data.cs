using elbeRo.Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// NOTE: This is marked as deprecated because it has been replaced by the singular RuntimeDatabaseManager. It will be removed in a future update.
    /// The Data class is a singleton that manages database instances, of which stores object types.
    /// The types are querried through a dictionary for performance.
    /// </summary>
    ///
    [ExecuteInEditMode]
    [Obsolete("Use RuntimeDatabaseManager instead.")]
    public class Data : MonoBehaviourSingleton<Data>
    {
        /// <summary>
        /// Order matters: when two databases report the same ObjectType, the later one is used.
        /// </summary>
        [SerializeField]
        private List<AbstractObjectDatabase> databases;

        //A dictionary used for querrying the types associated with a single database.
        //This has be queried upon reload
        private Dictionary<Type, AbstractObjectDatabase> dict;
        /// <summary>
        /// Built once on first access and never rebuilt, so later edits to the databases list are
        /// not seen.
        /// </summary>
        private Dictionary<Type, AbstractObjectDatabase> Dict
        {
            get
            {
                if (dict == null)
                {
                    InitDictionary();
                }
                return dict;
            }
        }

        //Initialize the databases list is it is null.
        protected override void OnEnable()
        {
            base.OnEnable();

            if (databases == null)
            {
                databases = new List<AbstractObjectDatabase>();
            }
        }

        //Only call from the setter for the dictionary
        private void InitDictionary()
        {
            // Null entries and entries that are not IObjectDatabase are skipped.
            dict = new Dictionary<Type, AbstractObjectDatabase>();
            for (int i = 0; i < databases.Count; ++i)
            {
                if (databases[i] != null)
                {
                    IObjectDatabase database = databases[i] as IObjectDatabase;
                    if ((database != null))
                    {
                        dict[database.ObjectType] = databases[i];
                    }
                }
            }
        }

        /// <summary>
        /// Returns false, with database null, when nothing is registered for exactly typeof(T) or
        /// the registered object is not an AbstractGenericObjectDatabase&lt;T&gt;.
        /// </summary>
        public static bool TryGetDatabase<T>(out AbstractGenericObjectDatabase<T> database) where T : ScriptableObject, IIdAsset
        {
            database = null;

            AbstractObjectDatabase obj;
            bool retVal = Data.Instance.Dict.TryGetValue(typeof(T), out obj);
            if (retVal && obj && obj is AbstractGenericObjectDatabase<T>)
            {
                database = obj as AbstractGenericObjectDatabase<T>;
                return retVal;
            }

            return false;
        }

        /// <summary>
        /// Gets an asset of a specific type from the databases. This has been deprecated
        /// to the AssetRef class reducing the need for cross object references. 
        /// </summary>
        ///
        [Obsolete("Use AssetRef instead. This API will be removed in a future version.")]
        public static bool TryGetAsset<T>(string id, out T asset) where T : ScriptableObject, IIdAsset
        {
            //Get the database then attempt to get the assets through the accessor
            AbstractGenericObjectDatabase<T> db;
            IIdAsset resAsset;
            // The database lookup throws PlayingOnlyException outside play mode, even though this
            // component runs in edit mode.
            if (Data.TryGetDatabase<T>(out db) && db.TryGetAsset(id, out resAsset))
            {
                // A stored asset of the wrong type becomes null and is reported as not found.
                asset = resAsset as T;
                return asset != null;
            }

            //Set to null as a fail-safe.
            asset = null;
            return false;
        }

        //Gets the amount of assets for a specific type
        public static int GetAssetCount<T>() where T : ScriptableObject, IIdAsset
        {
            AbstractGenericObjectDatabase<T> database;
            if (TryGetDatabase(out database))
            {
                return database.GetAssetCount();
            }
            return 0;
        }

        //Gets the asset at a certain index.
        public static T GetAssetAt<T>(int index) where T : ScriptableObject, IIdAsset
        {
            AbstractGenericObjectDatabase<T> database;
            if (TryGetDatabase(out database))
            {
                // The index is passed straight to the list, so an out-of-range index throws.
                return database.GetAssetAt(index) as T;
            }
            return null;
        }
    }
}
