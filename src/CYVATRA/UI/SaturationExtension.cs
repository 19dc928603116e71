using UnityEngine;

namespace CYVATRA.UI
{
    public static class SaturationExtension
    {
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
