using System;
using System.Collections.Generic;

namespace elbeRo.Database
{
    /// <summary>
    /// Defines the basic interface for an asset database. This database will provide centralized access to all 
    /// assets created by the user. 
    /// </summary>
    public interface IObjectDatabase
    {
        /// <summary>
        /// Gets the runtime type of all managed entries.
        /// </summary>
        Type ObjectType { get; }

        /// <summary>
        /// Gets a value that inidicates wether or not the database has been initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Tries to find an asset by id.
        /// </summary>
        bool TryGetAsset(string id, out IIdAsset asset);

        /// <summary>
        /// Returns the number of database enties in this database.
        /// </summary>
        int GetAssetCount();

        /// <summary>
        /// Finds the database entry for the specified index.
        /// </summary>
        IIdAsset GetAssetAt(int index);

        /// <summary>
        /// Searches the database and returns a list with all database entries that pass the test defined by the predicate.
        /// </summary>
        List<IIdAsset> FindAll(Predicate<IIdAsset> predicate);

        /// <summary>
        /// Searches the database and returns the first found database entry that passes then test defined by the predicate.
        /// </summary>
        IIdAsset FindFirst(Predicate<IIdAsset> predicate);

        /// <summary>
        /// Initializes and loads all asset files and creates new assets from the serialized data. 
        /// </summary>
        void Initialize();

        /// <summary>
        /// Shuts down and clears all asset files. 
        /// </summary>
        void Shutdown();
    }
}
