using System;
using UnityEngine;
using elbeRo.EventSystems;
using elbeRo.EventSystems.Events;
using elbeRo.Extensions;
using elbeRo.Security;
using elbeRo.Serialization;

namespace elbeRo.Platform {

    /// <summary>
    /// Wrapper for Unity PlayerPrefs that publishes events when neccessary,
    /// and support for encrypted/secure preferences.
    /// Has more advanced serialisation support.
    /// </summary>
    public static class PlayerPrefsManager {
        static DESEncryption desEncryption = new DESEncryption();

        #region events

        /// <summary>
        /// On my key changed
        /// </summary>
        public static event Action<string> OnChanged;

        /// <summary>
        /// On delete key
        /// </summary>
        public static event Action<string> OnDeleteKey;

        /// <summary>
        /// On delete all.
        /// </summary>
        public static event Action OnDeleteAll;

        #endregion

        #region methods

        /// <summary>
        /// Deletes all data from PlayerPrefs.
        /// </summary>
        public static void DeleteAll () {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
            if (OnDeleteAll != null) {
                OnDeleteAll();
            }
        }

        /// <summary>
        /// Saves the player preferences.
        /// <i>Warning: PlayerPrefs will automatically save on quit the application. 
        /// Remember to call this when the user presses a resume or next level button.</i>
        /// </summary>
        public static void Save () {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Removes key and its corresponding value from the preferences, the encrypted one too.
        /// </summary>
        public static void DeleteKey (string key) {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.DeleteKey(key.ToMD5());
            if (OnDeleteKey != null) {
                OnDeleteKey(key);
            }
            if (OnChanged != null) {
                OnChanged(key);
            }
        }

        /// <summary>
        /// Returns true if key exists in the preferences.
        /// </summary>
        public static bool HasKey (string key, bool isEncrypted = false) {
            return isEncrypted ? PlayerPrefs.HasKey(key.ToMD5()) : PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Notifies the key has changed.
        /// </summary>
        public static void NotifyKeyHasChanged (string key) {
            EventSystem.Instance.SendEvent <PlayerPrefsEvent>(e => { e.Key = key; });
            if (OnChanged != null) {
                OnChanged(key);
            }
        }


        /// <summary>
        /// Sets the int.
        /// </summary>
        public static void SetInt (string key, int value, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                PlayerPrefs.SetInt(key, value);
            } else {
                //encryption support
                var serialized = desEncryption.Encrypt(value.ToString(), encryptionSecret);
                PlayerPrefs.SetString(key.ToMD5(), serialized);
            }
            NotifyKeyHasChanged(key);
        }

        /// <summary>
        /// Sets the float.
        /// </summary>
        /// <param name='key'>
        /// Key.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        /// <param name='encryptionSecret'>
        /// Encryption secret.
        /// </param>
        public static void SetFloat (string key, float value, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                PlayerPrefs.SetFloat(key, value);
            } else {
                //encryption support
                var serialized = desEncryption.Encrypt(value.ToString(), encryptionSecret);
                PlayerPrefs.SetString(key.ToMD5(), serialized);
            }
            NotifyKeyHasChanged(key);
        }

        /// <summary>
        /// Sets the string.
        /// </summary>
        /// <param name='key'>
        /// Key.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        /// <param name='encryptionSecret'>
        /// Encryption secret.
        /// </param>
        public static void SetString (string key, string value, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                PlayerPrefs.SetString(key, value);
            } else {
                //encryption support
                var serialized = desEncryption.Encrypt(value, encryptionSecret);
                PlayerPrefs.SetString(key.ToMD5(), serialized);
            }
            NotifyKeyHasChanged(key);
        }

        /// <summary>
        /// Sets the bool.
        /// </summary>
        /// <param name='key'>
        /// Key.
        /// </param>
        /// <param name='value'>
        /// Value.
        /// </param>
        /// <param name='encryptionSecret'>
        /// Encryption secret.
        /// </param>
        public static void SetBool (string key, bool value, string encryptionSecret = null) {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            if (string.IsNullOrEmpty(encryptionSecret)) {
                PlayerPrefs.SetInt(key, value ? 1 : 0);
            } else {
                //encryption support
                var serialized = desEncryption.Encrypt(value.ToString(), encryptionSecret);
                PlayerPrefs.SetString(key.ToMD5(), serialized);
            }
            NotifyKeyHasChanged(key);
        }


        /// <summary>
        /// Gets the int.
        /// </summary>
        public static int GetInt (string key, int defaultValue, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetInt(key, defaultValue);
            }
            //encryption
            var md5Key = key.ToMD5();
            if (HasKey(md5Key)) {
                //Get the value and decrypt it
                var serialized = PlayerPrefs.GetString(md5Key);
                var decrypted = string.Empty;
                if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                    //try to parse it, return it if we can
                    var value = defaultValue;
                    if (int.TryParse(decrypted, out value)) {
                        return value;
                    }
                }
            }
            //we could not get it back, return default
            return defaultValue;
        }

        /// <summary>
        /// Gets the bool.
        /// </summary>
        /// <returns>
        /// The bool.
        /// </returns>
        /// <param name='key'>
        /// Key.
        /// </param>
        /// <param name='defaultValue'>
        /// Default value.
        /// </param>
        /// <param name='encryptionSecret'>
        /// Encryption secret.
        /// </param>
        public static bool GetBool (string key, bool defaultValue, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
            }
            //encryption
            var md5Key = key.ToMD5();
            if (HasKey(md5Key)) {
                //Get the value and decrypt it
                var serialized = PlayerPrefs.GetString(md5Key);
                var decrypted = string.Empty;
                if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                    //try to parse it, return it if we can
                    var value = defaultValue;
                    if (bool.TryParse(decrypted, out value)) {
                        return value;
                    }
                }
            }
            //we could not get it back, return default
            return defaultValue;
        }

        /// <summary>
        /// Gets the float.
        /// </summary>
        /// <returns>
        /// The float.
        /// </returns>
        /// <param name='key'>
        /// Key.
        /// </param>
        /// <param name='defaultValue'>
        /// Default value.
        /// </param>
        /// <param name='encryptionSecret'>
        /// Encryption secret.
        /// </param>
        public static float GetFloat (string key, float defaultValue, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetFloat(key, defaultValue);
            }
            //encryption
            var md5Key = key.ToMD5();
            if (HasKey(md5Key)) {
                //Get the value and decrypt it
                var serialized = PlayerPrefs.GetString(md5Key);
                var decrypted = string.Empty;
                if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                    //try to parse it, return it if we can
                    var value = defaultValue;
                    if (float.TryParse(decrypted, out value)) {
                        return value;
                    }
                }
            }
            //we could not get it back, return default
            return defaultValue;
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        /// <param name='key'>
        /// Key.
        /// </param>
        /// <param name='encryptionSecret'>
        /// Encryption secret.
        /// </param>
        public static string GetString (string key, string defaultValue, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetString(key, defaultValue);
            }
            //encryption
            var md5Key = key.ToMD5();
            if (HasKey(md5Key)) {
                //Get the value and decrypt it
                var serialized = PlayerPrefs.GetString(md5Key);
                var decrypted = string.Empty;
                if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                    return decrypted;
                }
            }
            //we could not get it back, return default
            return defaultValue;
        }

        /// <summary>
        /// Gets the int.
        /// </summary>
        public static int GetInt (string key, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetInt(key);
            }
            //encryption
            var md5Key = key.ToMD5();
            //Get the value and decrypt it
            var serialized = PlayerPrefs.GetString(md5Key);
            var decrypted = string.Empty;
            if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                //try to parse it, return it if we can
                var value = 0;
                if (int.TryParse(decrypted, out value)) {
                    return value;
                }
            }
            //we could not get it back, return default
            return 0;
        }

        /// <summary>
        /// Gets the float.
        /// </summary>
        public static float GetFloat (string key, string encryptionSecret = null) {
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetFloat(key);
            }
            //encryption
            var md5Key = key.ToMD5();
            //Get the value and decrypt it
            var serialized = PlayerPrefs.GetString(md5Key);
            var decrypted = string.Empty;
            if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                //try to parse it, return it if we can
                var value = 0f;
                if (float.TryParse(decrypted, out value)) {
                    return value;
                }
            }
            //we could not get it back, return default
            return 0f;
        }

        /// <summary>
        /// Gets the string.
        /// </summary>
        public static string GetString (string key, string encryptionSecret = null) {
            //plain text
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetString(key);
            }

            //encryption
            var md5Key = key.ToMD5();
            //Get the value and decrypt it
            var serialized = PlayerPrefs.GetString(md5Key);
            var decrypted = string.Empty;
            //Check if we got something back to decrypt
            if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                return decrypted;
            }
            //Decryption failed
            return null;
        }

        /// <summary>
        /// Gets the bool.
        /// </summary>
        public static bool GetBool (string key, string encryptionSecret = null) {
            //plain text
            if (string.IsNullOrEmpty(encryptionSecret)) {
                return PlayerPrefs.GetInt(key) == 1;
            }
            //encryption
            var md5Key = key.ToMD5();
            //Get the value and decrypt it
            var serialized = PlayerPrefs.GetString(md5Key);
            var decrypted = string.Empty;
            //Check if we got something back to decrypt
            if (desEncryption.TryDecrypt(serialized, encryptionSecret, out decrypted)) {
                //try to parse it, return it if we can
                var value = false;
                if (bool.TryParse(decrypted, out value)) {
                    return value;
                }
            }
            //Decryption failed
            return false;
        }

        public static T GetObject<T> (string key, T defaultValue, string encryptionSecret = null) {
            if (!HasKey(key, !string.IsNullOrEmpty(encryptionSecret))) {
                SetObject(key, defaultValue, encryptionSecret);
            } else {
                var obj = GetObject<T>(key, encryptionSecret);
                return obj == null ? defaultValue : obj;
            }
            return defaultValue;
        }

        /// <summary>
        /// Deserializes an object from PlayerPrefs, using a string key and encryption secret (no encryption if null).
        /// </summary>
        public static T GetObject<T> (string key, string encryptionSecret = null) {
            var str = GetString(key, encryptionSecret);
            if (!string.IsNullOrEmpty(str)) {
                return CustomSerializer.DeserializeFromString<T>(str);
            }
            //we could not get it back, return null by default
            return default(T);
        }

        /// <summary>
        /// Serializes an object with a string key and an optional encryption secret to PlayerPrefs.
        /// </summary>
        public static void SetObject (string key, object value, string encryptionSecret = null) {
            SetString(key, CustomSerializer.SerializeToString(value), encryptionSecret);
        }

        #endregion
    }
}
