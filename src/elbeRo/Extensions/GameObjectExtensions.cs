using System;
using UnityEngine;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for game objects.
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Calls action for every component of type T on the object and its children, inactive
        /// ones included.
        /// </summary>
        public static void ForEachComponent<T>(this GameObject gameObject, Action<T> action)
        {
            T[] components = gameObject.GetComponentsInChildren<T>(true);
            for (int i = 0; i < components.Length; i++)
            {
                action(components[i]);
            }
        }
    }
}
