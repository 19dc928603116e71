/*
 * Forwards every get and set to PlayerPrefsManager under the given key. Each compareFunc parameter
 * is accepted but never called, so no merge of local and cloud values happens here. The Set
 * methods that return a value return the value that was passed in. GetString and SetString take no
 * compare function at all.
 */
using UnityEngine;
using System;
using elbeRo.Platform;
using elbeRo.Singleton;

namespace CYVATRA
{
    public static class CloudSave
    {
        /// <summary>
        /// The stored value is exactly value. For example, SetInt(k, 5, Mathf.Max) writes 5 even
        /// when 9 is already stored, because compareFunc is not applied.
        /// </summary>
        public static int SetInt(string key, int value, System.Func<int, int, int> compareFunc)
        {
            PlayerPrefsManager.SetInt(key, value);
            return value;
        }

        public static void DeleteAll()
        {
            elbeRo.Platform.PlayerPrefsManager.DeleteAll();
        }

        public static float SetFloat(string key, float value, System.Func<float, float, float> compareFunc)
        {
            PlayerPrefsManager.SetFloat(key, value);
            return value;
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefsManager.SetString(key, value);
        }

        public static bool SetBool(string key, bool value, System.Func<bool, bool, bool> compareFunc)
        {
            PlayerPrefsManager.SetBool(key, value);
            return value;
        }

        /// <summary>
        /// The merge lambdas that callers such as LocalPlayer pass in are not used; the result
        /// comes straight from PlayerPrefsManager.GetInt.
        /// </summary>
        public static int GetInt(string key, System.Func<int, int, int> compareFunc, int defaultValue = 0)
        {
            return PlayerPrefsManager.GetInt(key, defaultValue);
        }

        public static float GetFloat(string key, System.Func<float, float, float> compareFunc, float defaultValue = 0.0f)
        {
            return PlayerPrefsManager.GetFloat(key, defaultValue);
        }

        public static string GetString(string key, string defaultValue = default(string))
        {
            return PlayerPrefsManager.GetString(key, defaultValue: defaultValue);
        }

        public static bool GetBool(string key, System.Func<bool, bool, bool> compareFunc, bool defaultValue = false)
        {
            return PlayerPrefsManager.GetBool(key, defaultValue);
        }

        /// <summary>
        /// As with the other getters, compareFunc plays no part in the result. The call goes
        /// straight to PlayerPrefsManager.GetObject.
        /// </summary>
        public static T GetObject<T>(string key, System.Func<T, T, T> compareFunc, T defaultValue)
        {
            return PlayerPrefsManager.GetObject<T>(key, defaultValue);
        }

        public static void SetObject<T>(string key, T value, System.Func<T, T, T> compareFunc)
        {
            PlayerPrefsManager.SetObject(key, value);
        }
    }
}
