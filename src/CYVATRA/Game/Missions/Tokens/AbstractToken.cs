/*
 * Base for the placeholder tokens used when localizing quest descriptions. Each token holds its
 * placeholder text and returns a replacement string for a given QuestRecord. Subclasses return a
 * stored constant or, when constant is false, a public property named by PropertyName, read by
 * reflection.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Database;
using CYVATRA.Game.Missions.Records;
using System;
using System.Reflection;
using UnityEngine;

namespace CYVATRA.Game.Missions.Tokens
{
    public abstract class AbstractToken : ScriptableObject
    {
        #region Fields
        [SerializeField]
        private string token;
        [HideInInspector]
        [SerializeField]
        private AbstractQuestSettings targetSettings;
        [SerializeField, HideInInspector]
        private string propertyName;
        [SerializeField, HideInInspector]
        protected bool constant = true;
        #endregion

        #region Properties
        public string Token
        {
            get
            {
                return token;
            }
        }

        public string PropertyName
        {
            get
            {
                return propertyName;
            }
        }

        public AbstractQuestSettings TargetSettings
        {
            get
            {
                return targetSettings;
            }
        }
        #endregion

        #region Unity
        /// <summary>
        /// Keeps token assets out of the hierarchy view.
        /// </summary>
        protected virtual void OnEnable()
        {
            hideFlags = HideFlags.HideInHierarchy;
        }
        #endregion

        public abstract string GetValue(QuestRecord record);

        #region Helper methods
        /// <summary>
        /// Tries the record first, then TargetSettings, so a name both declare resolves to the
        /// record's value. For example, PropertyName Progress yields the counter as text. Returns
        /// null when neither declares the property.
        /// </summary>
        protected string GetPropertyValue(QuestRecord record)
        {
            PropertyInfo propInfo = record.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.Public);
            if (propInfo != null)
            {
                return Convert.ToString(propInfo.GetGetMethod().Invoke(record, null));
            }

            propInfo = TargetSettings.GetType().GetProperty(PropertyName, BindingFlags.Instance | BindingFlags.Public);
            if (propInfo != null)
            {
                return Convert.ToString(propInfo.GetGetMethod().Invoke(TargetSettings, null));
            }
            return null;
        }
        #endregion
    }
}
