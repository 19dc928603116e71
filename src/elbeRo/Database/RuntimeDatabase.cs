using elbeRo.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// Generic runtime database. This is made to record generic runtime database records at any time.
    /// These are not ScriptableObjects so they are not meant to track assets, but rather static data records 
    /// that need to be globally accessed at any time. 
    /// RecordType:Type parameter. This is the type that one can record and is accessed through the database at runtime. The type
    /// must implement the interface, ISerializedUnique.
    /// </summary>
    [Serializable, DataContract]
    public class RuntimeDatabase<RecordType> : IEnumerable<RecordType>, IRuntimeDatabase<RecordType> where RecordType : ISerializedUnique
    {
        public delegate void RecordDelegate(RecordType record);

        /// <summary>
        /// This is the dictionary that records GUIDs and associates with the records from ISerializedUnique.
        /// </summary>
        [DataMember, SerializeField]
        protected Dictionary<string, RecordType> records = new Dictionary<string, RecordType>();

        /// <summary>
        /// The amount of records in this Runtime Database
        /// </summary>
        public int Count
        {
            get
            {
                return records.Count;
            }
        }

        /// <summary>
        /// Checks if this Database is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Count == 0;
            }
        }

        /// <summary>
        /// Returns a clone of the database
        /// </summary>
        /// <param name="rhs"></param>
        public RuntimeDatabase(RuntimeDatabase<RecordType> rhs)
        {
            this.records = new Dictionary<string, RecordType>();
            // Shallow copy: both databases share the same record objects, but adding or removing
            // in one does not affect the other.
            this.records = new Dictionary<string, RecordType>(rhs.records);
        }

        public RuntimeDatabase()
        {
        }

        /// <summary>
        /// Returns the records as a single array.
        /// </summary>
        /// <returns></returns>
        public RecordType[] ToArray()
        {
            // Order follows Dictionary enumeration, which is not specified. Do not rely on
            // insertion order.
            var list = new RecordType[records.Values.Count];
            records.Values.CopyTo(list, 0);
            return list;
        }

        /// <summary>
        /// Returns a record (if exists) by querrying its GUID.
        /// </summary>
        /// <param name="guid">public records have this as hash, otherwise create your own.</param>
        /// <returns>RecordType type parameter.</returns>
        public RecordType GetByGUID(string guid)
        {
            RecordType record;
            // A null guid returns default instead of letting the dictionary throw
            // ArgumentNullException. For reference types default is null, the same value returned
            // for an unknown guid.
            if (guid != null && records.TryGetValue(guid, out record))
            {
                return record;
            }
            return default(RecordType);
        }

        /// <summary>
        /// Attempts to get the record with a GUID through a dictionary.
        /// </summary>
        /// <param name="guid">public records have this as hash, otherwise create your own.</param>
        /// <param name="record">the record that is retrieved if the guid is valid. </param>
        /// <returns>returns if the record is retreived.</returns>
        public bool TryGetByGUID(string guid, out RecordType record)
        {
            // Same null handling as GetByGUID, so a null guid is simply reported as not found.
            if (guid == null)
            {
                record = default(RecordType);
                return false;
            }
            return records.TryGetValue(guid, out record);
        }

        /// <summary>
        /// Adds a record by GUID. If a record already exists with this GUID, return false.
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        public virtual bool Add(RecordType record)
        {
            // Duplicates are rejected and the stored record is kept unchanged. A null Guid throws
            // ArgumentNullException from the dictionary.
            if (records.ContainsKey(record.Guid))
            {
                return false;
            }

            this.records.Add(record.Guid, record);
            return true;
        }

        /// <summary>
        /// Attempts to remove a record if the guid is accepted.
        /// </summary>
        /// <param name="guid">record to remove</param>
        /// <returns>returns if the record is removed</returns>
        public bool Remove(string guid)
        {
            // Unlike the lookup methods, a null guid throws ArgumentNullException here.
            return records.Remove(guid);
        }

        /// <summary>
        /// Removes all the dictionary entries in the database.
        /// </summary>
        public void Clear()
        {
            records.Clear();
        }

        /// <summary>
        /// Counts all records that meet the predicate.
        /// A predicate is a delegate method that returns either true or false to patch a condition. For more information on predicates, see
        /// https://msdn.microsoft.com/en-us/library/bfcke1bz(v=vs.110).aspx and 
        /// https://msdn.microsoft.com/en-us/library/system.predicate(v=vs.110).aspx
        /// </summary>
        /// <param name="predicate">Returns if the record meets the predicate based on the condition</param>
        /// <returns></returns>
        public virtual int CountAll(Predicate<RecordType> predicate)
        {
            int count = 0;

            // Iterates the live dictionary. The predicate must not add or remove records, or
            // enumeration throws InvalidOperationException.
            foreach (var pair in records)
            {
                if (predicate(pair.Value) == true)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Attempts to remove a record. If the record was removed, this method will return true.
        /// </summary>
        ///
        public virtual bool Remove(RecordType record)
        {
            // Removes by the record's Guid, so any record with that Guid is removed, even if it is
            // a different object.
            return Remove(record.Guid);
        }

        /// <summary>
        /// Gets the first available record under the predicat
        /// </summary>
        /// <param name="predicate">Matches the condition by predicate.</param>
        /// <returns></returns>
        public RecordType FindFirst(Predicate<RecordType> predicate)
        {
            //For each value pair, iterate through the loop.
            foreach (var pair in records)
            {
                // Returns the first match in dictionary enumeration order. With several matches,
                // which one comes first is not specified.
                if (predicate(pair.Value) == true)
                {
                    return pair.Value;
                }
            }
            return default(RecordType);
        }

        /// <summary>
        /// Gets all records that met by the predicate return a new List.
        /// A predicate is a delegate method that returns either true or false to patch a condition. For more information on predicates, see
        /// https://msdn.microsoft.com/en-us/library/bfcke1bz(v=vs.110).aspx and 
        /// https://msdn.microsoft.com/en-us/library/system.predicate(v=vs.110).aspx
        /// </summary>
        /// <param name="predicate">Returns if the record meets the predicate based on the condition</param>
        /// <returns></returns>
        public List<RecordType> FindAll(Predicate<RecordType> predicate)
        {
            List<RecordType> list = new List<RecordType>();

            foreach (var pair in records)
            {
                if (predicate(pair.Value) == true)
                {
                    list.Add(pair.Value);
                }
            }
            return list;
        }

        /// <summary>
        /// Performs a specific delegate method on each record in the database. The delegate method must contain a RecordType variable
        /// to do the task on each record. 
        /// </summary>
        ///
        public void ForEach(RecordDelegate callback)
        {
            // Snapshots the values first, so the callback may add or remove records. Records added
            // during the loop are not visited, and removed ones are still visited.
            var count = Count;
            var list = new RecordType[count];

            //perform copies of the database and parse the records. ToArray and CopyTo does not copy the object in memory, only its reference.
            records.Values.CopyTo(list, 0);

            //for each record, perform the delegate method.
            for (int i = 0; i < list.Length; i++)
            {
                callback(list[i]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Live enumeration: changing the database inside a foreach throws
            // InvalidOperationException.
            return records.Values.GetEnumerator();
        }

        public IEnumerator<RecordType> GetEnumerator()
        {
            return records.Values.GetEnumerator();
        }
    }
}
