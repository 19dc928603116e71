using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using elbeRo.Serialization;

namespace elbeRo.Database
{
    /// <summary>
    /// Defines the basic interface of a regular database. 
    /// Inherits <see cref="IEnumerable{RecordType}"/>, so you can iterate over all records in this database.
    /// </summary>
    public interface IRuntimeDatabase<RecordType> : IEnumerable<RecordType> where RecordType : ISerializedUnique
    {
        /// <summary>
        /// Adds a new record to the database. This method returns <c>false</c> if the database already has contained an
        /// record with the same GUID.
        /// </summary>
        bool Add(RecordType record);
    }
}
