using System;
using System.Collections.Generic;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for lists, arrays and other sequences.
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// The first element that matches, or the type's default (null for classes) when none
        /// does or the sequence is empty.
        /// </summary>
        public static T FindFirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> match)
        {
            foreach (T item in source)
            {
                if (match(item))
                    return item;
            }
            return default(T);
        }

        /// <summary>
        /// Puts the elements in a random order (Fisher-Yates, with UnityEngine.Random).
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }
    }
}
