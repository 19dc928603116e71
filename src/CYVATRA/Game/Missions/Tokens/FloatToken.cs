using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Game.Missions.Records;
using UnityEngine;

namespace CYVATRA.Game.Missions.Tokens
{
    /// <summary>
    /// Float token. Can be constant or derived from current object state.
    /// </summary>
    public sealed class FloatToken : AbstractToken
    {
        [SerializeField]
        private float value;

        #region API
        /// <summary>
        /// A constant float is formatted with the current culture, so 1.5 may appear as "1,5".
        /// </summary>
        public override string GetValue(QuestRecord record)
        {
            return constant ? value.ToString() : GetPropertyValue(record);
        }
        #endregion
    }
}
