using System;
using System.Collections.Generic;

namespace elbeRo.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// The last element that matches, or the default value when none does.
        /// </summary>
        public static T FindLastOrDefault<T>(this IList<T> list, Func<T, bool> match)
        {
            for (int i = list.Count - 1; i >= 0; i--)
            {
                if (match(list[i]))
                {
                    return list[i];
                }
            }
            return default(T);
        }
    }
}
