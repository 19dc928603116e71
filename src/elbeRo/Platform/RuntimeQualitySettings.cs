/*
 * Extends Unity QualitySettings with a Resources-loaded asset that holds one CustomQualitySettings
 * per quality level, each a list of keys mapped to serialized values. AutoChooseQualityLevel
 * scores the hardware and screen, picks a Unity quality level, then calls UpdateAllSettings. That
 * applies the "shaderLOD" custom value to Shader.globalMaximumLOD and raises OnQualityChanged.
 * GetCustomData reads a key from the entry for a given level or the current one, falling back to
 * the caller's default when the asset or entries are missing. The class attribute declares the
 * same key, type and default that UpdateAllSettings uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Extensions = elbeRo.Extensions;
using Attributes = elbeRo.Attributes;
using Serialization = elbeRo.Serialization;

namespace elbeRo.Platform {
    /// <summary>
    /// A wrapper for Unity's QualitySettings, adding utility and more advanced settings features.
    /// </summary>
    [Attributes.QualitySetting(DefaultValue = 300, Key = "shaderLOD", Type = typeof(int))]
    public class RuntimeQualitySettings : ScriptableObject {

        #region Fields

        /// <summary>
        /// Resources.Load finds the asset by this name only when it sits in a Resources folder.
        /// </summary>
        static string fileName = "RuntimeQualitySettings";
        static RuntimeQualitySettings instance;
        /// <summary>
        /// Array index corresponds to quality level index. Get clamps levels beyond the end onto
        /// the last entry.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        CustomQualitySettings[] customQualitySettings = new CustomQualitySettings[] { };

        #endregion

        #region events

        /// <summary>
        /// Event raised when ever the quality setting changes, and the settings have been applied.
        /// </summary>
        public static event Action OnQualityChanged;

        #endregion

        #region RuntimeQualitySettings Nested Class

        /// <summary>
        /// A stored collection of custom settings.
        /// </summary>
        [Serializable]
        public class CustomQualitySettings {
            ///<summary>
            ///The stored key,value custom setting data. Value is a serialized string.
            ///</summary>
            [SerializeField]
            List<Pair> data = new List<Pair>();

            ///<summary>
            ///The enableBuildTargetGroups.
            ///</summary>
            [SerializeField]
            [HideInInspector]
            int enableBuildTargetGroups = -1;

            ///<summary>
            ///Gets the data for @key, or default data.
            ///</summary>
            ///<returns>
            ///The data.
            ///</returns>
            ///<param name='key'>
            ///Key.
            ///</param>
            ///<param name='defaultData'>
            ///Default data.
            ///</param>
            T GetData<T> (string key, T defaultData) {
                // Data is found by linear search, so with duplicate keys the first pair wins.
                var data = GetData(key);
                if (data != null && !string.IsNullOrEmpty(data.value)) {
                    // The deserialized object is cast to T. A value stored as another type throws
                    // InvalidCastException instead of returning the default.
                    return (T)Serialization.CustomSerializer.DeserializeFromString(data.value);
                }
                return defaultData;
            }

            ///<summary>
            ///Gets the data for key.
            ///</summary>
            ///<returns>
            ///The data.
            ///</returns>
            ///<param name='key'>
            ///Key.
            ///</param>
            Pair GetData (string key) {
                var count = data.Count;
                for (var i = 0; i < count; i++) {
                    var pair = data[i];
                    // string.Equals is ordinal and case-sensitive, so "ShaderLOD" does not match
                    // "shaderLOD".
                    if (pair.key.Equals(key))
                        return pair;
                }
                return null;
            }

            ///<summary>
            ///Determines whether this instance has key the specified key.
            ///</summary>
            ///<returns>
            ///<c>true</c> if this instance has key the specified key; otherwise, <c>false</c>.
            ///</returns>
            ///<param name='key'>
            ///Key.
            ///</param>
            bool HasKeyInternal (string key) {
                var count = data.Count;
                for (var i = 0; i < count; i++) {
                    var pair = data[i];
                    if (pair.key.Equals(key))
                        return true;
                }
                // A pair with an empty value still counts as present here, although GetData
                // returns the default for it.
                return false;
            }

            ///<summary>
            ///Gets the data for key or return defaultvalue if key doesn't exist.
            ///</summary>
            ///<param name='key'>
            ///Key.
            ///</param>
            ///<param name='defaultValue'>
            ///Default value.
            ///</param>
            /// <typeparam name="T">The 1st type parameter.</typeparam>
            public T Get<T> (string key, T defaultValue = default(T)) {
                // An empty stored value counts as absent and returns defaultValue.
                return GetData(key, defaultValue);
            }

            ///<summary>
            ///Determines whether this instance has key the specified key.
            ///</summary>
            ///<returns>
            ///<c>true</c> if this instance has key the specified key; otherwise, <c>false</c>.
            ///</returns>
            ///<param name='key'>
            ///Key.
            ///</param>
            public bool HasKey (string key) {
                return HasKeyInternal(key);
            }

            /// <summary>
            /// A stored key and its serialized value.
            /// </summary>
            [Serializable]
            class Pair {
                [SerializeField]
                public string key;
                [SerializeField]
                public string value;
            }

        }
        #endregion

        static RuntimeQualitySettings Instance {
            get {
                // Unity's bool conversion treats a missing or destroyed asset as false, so loading
                // is retried on each access while no asset exists.
                if (!instance) {
                    instance = Resources.Load(fileName, typeof(RuntimeQualitySettings)) as RuntimeQualitySettings;
                }
                return instance;
            }
        }


        #region Utility methods

        /// <summary>
        /// Automatically choose the current quality level using the hardware specs. This is a very arbitrary selection.
        /// </summary>
        public static void AutoChooseQualityLevel () {
            //Based upon:
            //http://answers.unity3d.com/questions/510185/calling-autotuneqlitytexlod-has-no-impact.html
            //http://forum.unity3d.com/threads/automatically-chose-quality-level-based-on-hardware-capabilities.87817/

            var shaderLevel = UnityEngine.SystemInfo.graphicsShaderLevel;
            // Starting at -1 makes the estimate block below always run.
            var score = -1;
            var videoMemorySize = UnityEngine.SystemInfo.graphicsMemorySize;
            var cpuCount = UnityEngine.SystemInfo.processorCount;

            //rough estimate
            if (score < 0) {
                // For example, shader level 30 gives 3000, four CPUs double it to 6000, and 1024
                // MB of video memory doubles it again to 12000.
                if (shaderLevel < 10)
                    score = 1000;
                else if (shaderLevel < 20)
                    score = 1300;
                else if (shaderLevel < 30)
                    score = 2000;
                else
                    score = 3000;

                if (cpuCount >= 6)
                    score = score * 3;
                else if (cpuCount >= 3)
                    score = score * 2;

                if (videoMemorySize >= 512)
                    score = score * 2;
                else if (videoMemorySize <= 128)
                    score = (int)(score / 2f);
            }

            //take screen resolution into account
            var screenWidth = UnityEngine.Screen.width;
            var screenHeight = UnityEngine.Screen.height;
            // For example, 1920×1080 gives 2,073,600 pixels, so needed is (2,073,600 + 120,000) ×
            // 0.00003 ≈ 65.8.
            var pixelCount = screenWidth * screenHeight;
            //300.000 is approx. pixel count of 640*480
            var needed = (pixelCount + 120000) * 0.00003f;

            //this is an arbitrary table for selecting the level
            var treshold = new float[] { 5f, 30f, 80f, 130f, 200f, 320f };
            int level = 0;
            int levelCount = UnityEngine.QualitySettings.names.Length - 1;
            // Each step compares against the next threshold times needed. With score 12000 and
            // needed 65.8: 30 gives about 1974, 80 about 5265 and 130 about 8555, all passed. 200
            // gives about 13,162, which fails, so the level is 3. It never exceeds the last
            // quality index.
            while (level < levelCount && score > needed * treshold[level + 1]) {
                level++;
            }

            // The log shows resolution, needed, score and the chosen level's name.
            Debug.Log(string.Format("{0}x{1} need {2} has {3} = {4} level", screenWidth, screenHeight, needed, score, UnityEngine.QualitySettings.names[level]));
            // The level is applied before custom settings are read, so UpdateAllSettings below
            // sees the new current level.
            UnityEngine.QualitySettings.SetQualityLevel(level);

            // Without the asset the Unity level still changes, but neither the shader LOD nor
            // OnQualityChanged is applied.
            if (Instance) {
                Instance.UpdateAllSettings();
            }
        }

        void UpdateAllSettings () {
            // Passing level -1 reads the entry for the current quality level. The key "shaderLOD"
            // and default 300 match the class attribute.
            UnityEngine.Shader.globalMaximumLOD = this.Get<int>("shaderLOD", 300, -1);

            if (OnQualityChanged != null) {
                OnQualityChanged();
            }
        }

        /// <summary>
        /// Gets custom data for key and the current quality level, or a defaultValue if it doesn't exist.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <param name="level">Level.</param>
        /// <typeparam name="T">The 1st type parameter.</typeparam>
        public static T GetCustomData<T> (string key, T defaultValue = default(T), int level = -1) {
            // Without the asset, defaultValue is returned and no lookup happens.
            return Instance ? Instance.Get<T>(key, defaultValue, level) : defaultValue;
        }

        T Get<T> (string key, T defaultValue = default(T), int level = -1) {
            // A negative level means the current quality level, and the index is clamped into the
            // array. For example, with 3 entries, level 5 reads index 2. An empty array returns
            // defaultValue.
            return Instance && customQualitySettings.Length > 0 ? customQualitySettings[
                Mathf.Clamp((level >= 0 ? level : QualitySettings.GetQualityLevel()), 0, customQualitySettings.Length - 1)].Get(key, defaultValue) : defaultValue;
        }

        #endregion

    }

}
