/*
 * Exposes settings of a built game read-only, from a ScriptableObject asset loaded on first use
 * from Resources by fileName. The four named properties prefer their dedicated serialized fields
 * and fall back to a lookup in the key/value list. Get and HasKey search that same list through
 * the lazily loaded Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace elbeRo.Platform {
    /// <summary>
    /// A runtime read only wrapper for static assetable Unity PlayerSettings.
    /// This is used for accessing player settings for an already built game, and so cannot set the PlayerSettings.
    /// </summary>
    public class RuntimePlayerSettings : ScriptableObject {
        #region Fields

        /// <summary>
        /// Pairs are searched linearly in list order, so with duplicate keys the first entry wins.
        /// </summary>
        [SerializeField]
        List<Pair> data = new List<Pair>();
        [SerializeField]
        string companyName, productName, bundleVersion, bundleIdentifier;
        /// <summary>
        /// Resources.Load finds the asset by this name only when it sits in a Resources folder.
        /// </summary>
        static string fileName = "RuntimePlayerSettings";
        static RuntimePlayerSettings instance;
        #endregion

        #region Content


        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        public static string CompanyName {
            // An empty or null field falls back to the "companyName" pair, and then to "" if no
            // such pair exists.
            get { return string.IsNullOrEmpty(Instance.companyName) ? Get("companyName") : Instance.companyName; }
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public static string ProductName {
            get { return string.IsNullOrEmpty(Instance.productName) ? Get("productName") : Instance.productName; }
        }

        /// <summary>
        /// Gets the bundle identifier.
        /// </summary>
        /// <value>The bundle identifier.</value>
        public static string BundleIdentifier {
            get { return string.IsNullOrEmpty(Instance.bundleIdentifier) ? Get("bundleIdentifier") : Instance.bundleIdentifier; }
        }

        /// <summary>
        /// Gets the bundle version.
        /// </summary>
        /// <value>The bundle version.</value>
        public static string BundleVersion {
            get { return string.IsNullOrEmpty(Instance.bundleVersion) ? Get("bundleVersion") : Instance.bundleVersion; }
        }

        string GetData (string key, string defaultData) {
            var data = GetData(key);
            // A missing pair or an empty value both give defaultData. For example, a pair
            // ("bundleVersion", "") with default "1" returns "1".
            return data != null && !string.IsNullOrEmpty(data.value) ? data.value : defaultData;
        }

        Pair GetData (string key) {
            var count = data.Count;
            for (var i = 0; i < count; i++) {
                var pair = data[i];
                // string.Equals is ordinal and case-sensitive, so "CompanyName" does not match
                // "companyName".
                if (pair.key.Equals(key))
                    return pair;
            }
            return null;
        }


        /// <summary>
        /// This reports true even for a pair whose value is empty, although GetData treats such a
        /// value as absent.
        /// </summary>
        bool HasKeyInternal (string key) {
            var count = data.Count;
            for (var i = 0; i < count; i++) {
                var pair = data[i];
                if (pair.key.Equals(key))
                    return true;
            }
            return false;
        }

        #endregion

        #region Utility methods

        /// <summary>
        /// Gets the specified key and defaultValue.
        /// </summary>
        /// <returns>The value stored under this key, or the defaultValue if the key doesn't exist.</returns>
        /// <param name="key">Key.</param>
        /// <param name="defaultValue">Default value.</param>
        public static string Get (string key, string defaultValue = "") {
            return Instance.GetData(key, defaultValue);
        }

        /// <summary>
        /// Determines whether this instance has key the specified key.
        /// </summary>
        /// <returns><c>true</c> if this instance has key the specified key; otherwise, <c>false</c>.</returns>
        /// <param name="key">Key.</param>
        public static bool HasKey (string key) {
            return Instance.HasKeyInternal(key);
        }

        #endregion

        static RuntimePlayerSettings Instance {
            get {
                // Unity's bool conversion treats a destroyed or never-loaded object as false, so
                // loading is retried on each access while it fails. With no asset, Instance stays
                // null and the static members throw NullReferenceException.
                if (!instance) {
                    instance = Resources.Load(fileName, typeof(RuntimePlayerSettings)) as RuntimePlayerSettings;
                }
                return instance;
            }
        }

        /// <summary>
        /// The pair.
        /// </summary>
        [System.Serializable]
        class Pair {
            public string key;
            public string value;
        }

    }
}
