/*
 * Sets a UILabel's text to the localized string for key, with each parameter applied in order. If
 * a UIInput in the parents uses this label, its defaultText is set instead. Localization runs at
 * Start, on each OnEnable after that, and from OnLocalize when the language has changed. On the
 * first run with an empty key, the label's current text is taken as the key.
 */
using System;
using UnityEngine;
using elbeRo.Attributes;
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Localization;

namespace elbeRo.UI.Localization
{
    /// <summary>
    /// Localizes the text of a UILabel.
    /// </summary>
    [AddComponentMenu("elbeRo/UI/Localization/UILocalizeLabel")]
    public class UILocalizeLabel : CachedMonoBehaviour
    {
        [Serializable]
        public class UILocalizeLabelParameter
        {
            public string key;
            public string value;
        }

        [LocalizedString, VerifyLocalizationAvailable]
        [SerializeField]
        string key;

        [SerializeField]
        UILocalizeLabelParameter[] parameters;
        bool started;
        string language;

        // If label has an input component, use it's defaultText parameter.
        UILabel label;
        UIInput input;

        public string Key
        {
            get { return key; }
        }

        protected override void Awake()
        {
            base.Awake();

            // check for parent container because parent could be influenced from this script and awake order is not @ any time deterministic
            if (label == null)
            {
                label = GetComponent<UILabel>();
                // Searches this object and its parents; the input is only used when its label is
                // this label.
                input = GetComponentInParent<UIInput>();
            }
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

            // language is empty only before the first successful Localize, so the label text is
            // taken as the key only while it still holds the untranslated text.
            if (string.IsNullOrEmpty(language) && string.IsNullOrEmpty(key) && label)
            {
                key = label.text;
            }

            // An empty key gives an empty string, which clears the label.
            var t = (!string.IsNullOrEmpty(key)) ? Localizer.Get(key) : string.Empty;
            for (int i = 0, length = parameters.Length; i < length; i++)
            {
                // Parameters are applied to the translated string in array order; parameters must
                // not be null.
                t = t.Substitute(parameters[i].key, parameters[i].value);
            }

            if (label)
            {
                if (input != null && input.label == label)
                {
                    input.defaultText = t;
                }
                else
                {
                    label.text = t;
                }
            }

            // Stores the language so OnLocalize can skip refreshing when nothing changed.
            language = Localizer.CurrentLanguage;
        }

        void OnLocalize()
        {
            // only refresh if we are tracking the language
            if (!language.Equals(Localizer.CurrentLanguage))
            {
                Localize();
            }
        }
    }
}
