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

        /// <summary>
        /// Sets the saturation of every UISaturation on the object and below it, inactive ones
        /// included: 1 full colour, 0 grey.
        /// </summary>
        public static void SetSaturation(this GameObject gameObject, float saturation)
        {
            foreach (var item in gameObject.GetComponentsInChildren<UISaturation>(true))
            {
                item.Saturation = saturation;
            }
        }
    }
}
