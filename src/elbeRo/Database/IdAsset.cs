using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;
using System;
using UnityEngine;

namespace elbeRo.Database
{
    /// <summary>
    /// ScriptableObject identified by a string Id kept in a serialized field.
    /// </summary>
    public abstract class IdAsset : ScriptableObject, IIdAsset
    {
        [SerializeField, VerifyNotNullOrEmpty, Guid]
        //If no id was set, set it to the default invalid id
        private string id = InvalidId;
        /// <summary>
        /// Has no initializer, so it is null. Unset ids and invalid references are therefore null.
        /// </summary>
        public static readonly string InvalidId;

        public string Id
        {
            get
            {
                return id;
            }
        }

        protected void SetId(string id)
        {
            this.id = id;
        }
    }
}
