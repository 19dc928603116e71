using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace elbeRo.Serialization
{
    /// <summary>
    /// Base of saved records that need an identity of their own: the guid is made once, when the
    /// record is created, and is saved with it. Like a Unity object, a record tests true when it
    /// exists.
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class SerializedUnique : ISerializedUnique
    {
        [SerializeField]
        [DataMember]
        private string guid = System.Guid.NewGuid().ToString();

        public string Guid
        {
            get { return guid; }
        }

        public static implicit operator bool(SerializedUnique record)
        {
            return !ReferenceEquals(record, null);
        }
    }
}
