/*
 * Returns the serialized int as text when constant is set; otherwise returns the property value
 * read by the base class.
 */
using elbeRo.AssetVerifier.Attributes;
using CYVATRA.Game.Missions.Records;
using UnityEngine;

namespace CYVATRA.Game.Missions.Tokens
{
    public sealed class IntToken : AbstractToken
    {
        [SerializeField]
        private int value;

        #region API
        public override string GetValue(QuestRecord record)
        {
            return constant ? value.ToString() : GetPropertyValue(record);
        }
        #endregion
    }
}
