using UnityEngine;

namespace elbeRo.Extensions
{
    public static class GameObjectStateExtensions
    {
        /// <summary>
        /// True when the object is active in the scene (itself and its parents).
        /// </summary>
        public static bool IsActive(this GameObject gameObject)
        {
            return gameObject && gameObject.activeInHierarchy;
        }
    }
}
