/*
 * Localizes text from the key in a LocalizationSelector and writes it to an NGUI UILabel, a Unity
 * UI Text, or both when both are on the object. A UIInput in the parents that uses the label gets
 * defaultText instead. An InputField on this object that uses the Text gets its text instead. It
 * runs at Start, on each later OnEnable, and from OnLocalize when the language changed. An empty
 * result leaves both texts untouched.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;

namespace elbeRo.UI.Localization
{
    /// <summary>
    /// Localizes the text of a UILabel. or a UnityEngine.UI.Text
    /// This script using the LocalizationSelector to find the text to show.
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Localization/UILocalizeSelectionLabel")]
    public class UILocalizeSelectionLabel : CachedMonoBehaviour
    {
		/// <summary>
		/// Must be assigned; Localize reads LocaID from it without a null check.
		/// </summary>
		public LocalizationSelector localization;
		bool started;
        string language;
        public UILocalizeLabel.UILocalizeLabelParameter[] parameters;

        // If label has an input component, use it's defaultText parameter.
        UILabel label;
        Text text;

        protected override void Awake()
        {
            base.Awake();
            label = GetComponent<UILabel>();
            text = GetComponent<Text>();
        }

        void Start()
        {
            started = true;
            Localize();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (started)
            {
                Localize();
            }
        }

        public void Localize()
        {
            if (!label)
            {
                label = GetComponent<UILabel>();
            }
            if (!text)
            {
                text = GetComponent<Text>();
            }

            // An empty LocaID gives an empty string, which is skipped below.
            var t = (!string.IsNullOrEmpty(localization.LocaID)) ? Localizer.Get(localization.LocaID) : string.Empty;
            for (int i = 0, length = parameters.Length; i < length; i++)
            {
                t = t.Substitute(parameters[i].key, parameters[i].value);
            }

            // Unlike UILocalizeLabel, an empty result keeps the existing text rather than clearing
            // it.
            if (t != string.Empty)
            {
                if (label)
                {
                    // Searches from the label's object upward through its parents.
                    var input = NGUITools.FindInParents<UIInput>(label.gameObject);
                    if (input != null && input.label == label)
                    {
                        input.defaultText = t;
                    }
                    else
                    {
						label.text = t;
                    }
                }

                if (text)
                {
                    // Only an InputField on this same object is checked; when its text component
                    // is this Text, the field's value is set, not a placeholder.
                    var input = GetComponent<InputField>();
                    if (input != null && input.textComponent == text)
                    {
                        input.text = t;
                    }
                    else
                    {
						text.text = t;
                    }
                }
            }

            language = Localizer.CurrentLanguage;
        }

        void OnLocalize()
        {
            // only refresh if we are tracking the language
            if (!language.Equals(Localizer.CurrentLanguage))
            {
                // Runs only after the language stored by the last Localize differs from the
                // current one, which requires Localize to have run first.
                Localize();
            }
        }
    }
}
