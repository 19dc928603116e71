using System;
using System.Collections.Generic;
using System.IO;
using elbeRo.Extensions;
using elbeRo.Platform;
using UnityEngine;

namespace elbeRo.Localization
{
    /// <summary>
    /// The player's texts by key, in the current language. They come from the text table built into
    /// the game (Localization.txt): its first line names the languages, every other line holds a key
    /// and then its text in each language, separated by tabs. The chosen language is kept in the
    /// preferences.
    /// </summary>
    public static class Localizer
    {
        private const string tableResource = "Localization.txt";
        private const string languageKey = "Localizer.Language";

        private static string[] languages;
        private static Dictionary<string, string[]> table;
        private static string currentLanguage;

        /// <summary>
        /// Raised after every assignment of CurrentLanguage, also when it does not change.
        /// </summary>
        public static event Action OnLanguageChangedEvent;

        /// <summary>
        /// The languages of the table; the first one stands in for texts another language lacks.
        /// </summary>
        public static string[] Languages
        {
            get
            {
                Load();
                return languages;
            }
        }

        /// <summary>
        /// The saved language, else the system's language when the table has it, else the first.
        /// Setting a language the table lacks is refused with a warning. Setting one tells the
        /// listeners and sends OnLocalize to everything under the UI roots.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                if (currentLanguage == null)
                {
                    Load();
                    string saved = PlayerPrefsManager.GetString(languageKey, defaultValue: Application.systemLanguage.ToString());
                    currentLanguage = Array.IndexOf(languages, saved) >= 0 ? saved : languages[0];
                }
                return currentLanguage;
            }
            set
            {
                Load();
                if (Array.IndexOf(languages, value) < 0)
                {
                    Debug.LogWarning("Localizer: no texts for language " + value);
                    return;
                }
                currentLanguage = value;
                PlayerPrefsManager.SetString(languageKey, value);
                if (OnLanguageChangedEvent != null)
                {
                    OnLanguageChangedEvent();
                }
                UIRoot.Broadcast("OnLocalize");
            }
        }

        /// <summary>
        /// The text of key in the current language. A key the table lacks comes back as it is, so
        /// a label whose text is not a key keeps showing it; an empty key gives an empty text.
        /// </summary>
        public static string Get(string key)
        {
            return Get(key, null);
        }

        /// <summary>
        /// The text of key with each parameter's key (e.g. "{DAY}") replaced by its value.
        /// </summary>
        public static string Get(string key, IDictionary<string, string> parameters)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            Load();
            string[] texts;
            string text = key;
            if (table.TryGetValue(key, out texts))
            {
                int index = Array.IndexOf(languages, CurrentLanguage);
                text = index < texts.Length && !string.IsNullOrEmpty(texts[index]) ? texts[index] : texts[0];
            }
            return text.Substitute(parameters);
        }

        private static void Load()
        {
            if (table != null)
            {
                return;
            }
            table = new Dictionary<string, string[]>();
            languages = new[] { "English" };
            Stream stream = typeof(Localizer).Assembly.GetManifestResourceStream(tableResource);
            if (stream == null)
            {
                Debug.LogError("Localizer: the text table " + tableResource + " is missing");
                return;
            }
            using (var reader = new StreamReader(stream))
            {
                string line = reader.ReadLine();
                if (line != null)
                {
                    string[] header = line.Split('\t');
                    languages = new string[header.Length - 1];
                    Array.Copy(header, 1, languages, 0, languages.Length);
                }
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0)
                    {
                        table[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n").Split('\t');
                    }
                }
            }
        }
    }
}
