using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// The MD5 hash of the UTF-8 bytes of the string, as 32 lower-case hex digits. Used to hide
        /// the keys of encrypted preferences.
        /// </summary>
        public static string ToMD5(this string value)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty));
                var sb = new StringBuilder(hash.Length * 2);
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Replaces every occurrence of key (e.g. "{DAY}") by value. A null or empty key leaves the
        /// text as it is, a null value removes the key.
        /// </summary>
        public static string Substitute(this string text, string key, string value)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(key))
            {
                return text;
            }
            return text.Replace(key, value ?? string.Empty);
        }

        /// <summary>
        /// Replaces each key of the dictionary by its value, in the dictionary's order.
        /// </summary>
        public static string Substitute(this string text, IDictionary<string, string> replacements)
        {
            if (replacements != null)
            {
                foreach (var pair in replacements)
                {
                    text = text.Substitute(pair.Key, pair.Value);
                }
            }
            return text;
        }
    }
}
