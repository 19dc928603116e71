/*
 * Checks text against a word list. On first use it loads a ProfanityFilter asset named
 * "ProfanityFilter" from Resources, and loads it again if the cached one has been destroyed.
 */
using System;
using UnityEngine;
using elbeRo.Singleton;

namespace elbeRo.ProfanityFilter
{
    [ExecuteInEditMode]
    public class ProfanityFilter : ScriptableObject, ISingleton
    {
        private static string fileName = "ProfanityFilter";

        [SerializeField]
        private ProfanityFilterAsset profanityFilterAsset;

        // This is the static Singleton reference of this class
        private static ProfanityFilter instance;

        private static ProfanityFilter Instance
        {
            get
            {
                if (!instance)
                {
                    // Load the asset
                    instance = Resources.Load(fileName, typeof(ProfanityFilter)) as ProfanityFilter;
                }
                
                return instance;
            }
        }

        /// <summary>
        /// Null or empty input returns false without loading the asset. Otherwise the whole
        /// lowercased input must equal a list entry, so a sentence that only contains a listed word
        /// does not match.
        /// </summary>
        public static bool ContainsProfanity(string input)
        {
            if (string.IsNullOrEmpty(input)) return false;
            string lowerCased = input.ToLower();
            bool result = Instance.profanityFilterAsset.Data.Contains(lowerCased);
            if (result)
            {
                Debug.Log("Profanity detected " + input + "!");
            }
            return result;
        }
    }
}
