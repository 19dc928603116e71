using System;
using System.Collections.Generic;
using elbeRo.Serialization;

namespace elbeRo.Localization
{
    /// <summary>
    /// Defines the basic the interface for a database that contains localized strings.
    /// </summary>
    public interface ILocalizationDatabase
    {
        /// <summary>
        /// Gets a value that indicates wether or not the database has been initialized
        /// successfully.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Gets the localization options.
        /// </summary>
        LocalizationOptions Options { get; }

        /// <summary>
        /// Initialized the database and loads all records from disc.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Returns an array of all languages that the database supports. 
        /// </summary>
        string[] GetAllLanguages();

        /// <summary>
        /// Gets the string for the given identifier and language.
        /// </summary>
        string GetString(string id, string language);

        /// <summary>
        /// Gets the plural string for the given identifer and langauge.
        /// </summary>
        string GetPluralString(string id, string language);

        /// <summary>
        /// Returns a value indicating wheter or not the localized string for the given
        /// identifer and language is null or empty.
        /// </summary>
        bool IsNullOrEmpty(string id, string language);

        /// <summary>
        /// Tries to find an identifer by searching for a localized string.
        /// </summary>
        string FindFirstId(Predicate<string> predicate);

        /// <summary>
        /// Searches the database by its localized strings and returns all identifers whose localized
        /// strings match the predicate function.
        /// </summary>
        void FindAllIds(IList<string> result, Predicate<string> predicate);
    }
}
