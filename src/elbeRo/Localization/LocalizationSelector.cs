using System;
using elbeRo.Attributes;
using UnityEngine;

namespace elbeRo.Localization
{
    /// <summary>
    /// A text key picked in the inspector, with its text in the current language.
    /// </summary>
    [Serializable]
    public class LocalizationSelector
    {
        [SerializeField, LocalizedString]
        private string locaID;

        public LocalizationSelector()
        {
        }

        public LocalizationSelector(string locaID)
        {
            this.locaID = locaID;
        }

        public string LocaID
        {
            get { return locaID; }
        }

        public string LocalizedString
        {
            get { return Localizer.Get(locaID); }
        }
    }
}
