using elbeRo.AssetVerifier.Attributes;
using elbeRo.Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// Singleton ScriptableObject that holds the asset databases, keyed by the asset type each one
    /// stores.
    /// </summary>
    public class RuntimeDatabaseManager : ScriptableObject, ISingleton
    {
        private static RuntimeDatabaseManager instance;
        private static RuntimeDatabaseManager Instance
        {
            get
            {
                // Unity's bool check also treats a destroyed instance as missing and reloads it.
                // If no asset with this name is in a Resources folder, the load returns null and
                // every static member throws NullReferenceException.
                if (!instance)
                {
                    instance = Resources.Load<RuntimeDatabaseManager>(fileName);
                }
                return instance;
            }
        }

        /// <summary>
        /// Must match the asset's file name inside a Resources folder, without the extension.
        /// </summary>
        private static string fileName = "RuntimeDatabaseManager";

        [SerializeField]
        private bool manual;

        [VerifyContiguous, SerializeField]
        private List<AbstractObjectDatabase> databases;

        /// <summary>
        /// This is a cached dictionary of all the databases. It is built upon the initial load of this class and only queries
        /// the database with type queries.
        /// </summary>
        private Dictionary<Type, IObjectDatabase> cachedDatabaseDictionary;

        /// <summary>
        /// Checks if the database is initialized. This means that the cachedDatabaseDictionary is built.
        /// </summary>
        public static bool IsInitialized
        {
            get
            {
                // Reading this builds the type dictionary as a side effect. It returns true when
                // there are no databases.
                foreach (IObjectDatabase objectDatabase in Instance.CachedDatabaseDictionary.Values)
                {
                    if (objectDatabase.IsInitialized == false)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Getter for the dictionary. If it is not initialized, call the initializer.
        /// </summary>
        private Dictionary<Type, IObjectDatabase> CachedDatabaseDictionary
        {
            get
            {
                if (cachedDatabaseDictionary == null)
                {
                    InitDictionary();
                }
                return cachedDatabaseDictionary;
            }
        }

        /// <summary>
        /// Initialize the database list if this is null
        /// </summary>
        private void OnEnable()
        {
            if (databases == null)
            {
                databases = new List<AbstractObjectDatabase>();
            }
        }

        /// <summary>
        /// Call once. This is the initializer of the dictionary. This method only records the database if it imlements the IObjectDatabase interface. 
        /// This is then used as the access point for the database through a database call such as TryGetDatabase.
        /// </summary>
        private void InitDictionary()
        {
            // Null entries are skipped. When two databases share an ObjectType, the later one in
            // the list wins.
            cachedDatabaseDictionary = new Dictionary<Type, IObjectDatabase>();
            for (int i = 0; i < databases.Count; ++i)
            {
                if (databases[i] != null)
                {
                    IObjectDatabase database = databases[i];
                    cachedDatabaseDictionary[database.ObjectType] = databases[i];
                }
            }
        }

        /// <summary>
        /// Initializes the database. First it creates the initial cache and then it initializes each database if necessary.
        /// </summary>
        public static void Initialize()
        {
            // Rebuilds the type dictionary on every call so list edits are picked up. Then each
            // database builds its id dictionary, which throws PlayingOnlyException outside play
            // mode for generic databases.
            Instance.InitDictionary();

            foreach (IObjectDatabase objectDatabase in Instance.CachedDatabaseDictionary.Values)
            {
                objectDatabase.Initialize();
            }
        }

        /// <summary>
        /// Clears the database from any data predefined with the initializer.
        /// </summary>
        public static void Shutdown()
        {
            // Runs only when every database reports initialized; if even one does not, none is
            // shut down. Generic databases release their dictionary in Shutdown and rebuild it
            // on the next lookup.
            if (IsInitialized)
            {
                foreach (IObjectDatabase objectDatabase in Instance.CachedDatabaseDictionary.Values)
                {
                    objectDatabase.Shutdown();
                }
            }
        }

        /// <summary>
        /// Attemps to get a generic database.
        /// </summary>
        /// <typeparam name="T">The type to retrieve from the generic dictionary. This is used to ensure the object type is accessible in the database</typeparam>
        /// <param name="database">An output parameter. this is always set to null in the beginnning. This would return the value assigned in the dictionary if 
        /// the TryGetDatabase method is evaluated to true.</param>
        public static bool TryGetDatabase<T>(out AbstractGenericObjectDatabase<T> database) where T : ScriptableObject, IIdAsset
        {
            database = null;

            IObjectDatabase obj;
            // Matches exactly typeof(T). A database registered for a base or derived type is not
            // found.
            bool retVal = Instance.CachedDatabaseDictionary.TryGetValue(typeof(T), out obj);
            if (retVal && obj != null && obj is AbstractGenericObjectDatabase<T>)
            {
                database = obj as AbstractGenericObjectDatabase<T>;
                return retVal;
            }
            return false;
        }

        /// <summary>
        /// Attempts to get an asset from the database. 
        /// </summary>
        /// <typeparam name="T">The type to retrieve. This is used to ensure the object type is accessible in the database. this is also target type to convert the retrieved object</typeparam>
        /// <param name="id">he identification of the asset that is to be retrieved</param>
        /// <param name="asset">An output parameter. This parameter will be the retrieved object if the method is evaluated to true. Otherwise, this output parameter will be null.</param>
        public static bool TryGetAsset<T>(string id, out T asset) where T : ScriptableObject, IIdAsset
        {
            //set to null in the beginning - fail safe for if the TryGetDatabase method is false.
            asset = null;
            AbstractGenericObjectDatabase<T> database;
            IIdAsset resAsset;
            if (TryGetDatabase(out database) && database.TryGetAsset(id, out resAsset))
            {
                // A stored asset of the wrong type becomes null and is reported as failure.
                asset = resAsset as T;
                return asset != null;
            }
            return false;
        }

        /// <summary>
        /// Gets the amount of assets
        /// </summary>
        /// <typeparam name="T">The type to retrieve. This is used to ensure the object type is accessible in the database.</typeparam>
        public static int GetAssetCount<T>() where T : ScriptableObject, IIdAsset
        {
            AbstractGenericObjectDatabase<T> database;
            if (TryGetDatabase(out database))
            {
                return database.GetAssetCount();
            }
            return 0;
        }

        /// <summary>
        /// Gets an asset at a particular index.
        /// </summary>
        /// <typeparam name="T">The type to retrieve. This is used to ensure the object type is accessible in the database.</typeparam>
        /// <param name="index">the index of the array in memory</param>
        /// <returns></returns>
        public static T GetAssetAt<T>(int index) where T : ScriptableObject, IIdAsset
        {
            AbstractGenericObjectDatabase<T> database;
            if (TryGetDatabase(out database))
            {
                // The index goes straight to the database's list, so an out-of-range index throws.
                return database.GetAssetAt(index) as T;
            }
            return null;
        }
    }
}
