using UnityEngine;

namespace elbeRo.Extensions
{
    public static class ComponentLookupExtensions
    {
        /// <summary>
        /// The component of type T on the same object; with addIfMissing one is added when there
        /// is none.
        /// </summary>
        public static T GetComponent<T>(this Component component, bool addIfMissing) where T : Component
        {
            T result = component.GetComponent<T>();
            if (result == null && addIfMissing)
            {
                result = component.gameObject.AddComponent<T>();
            }
            return result;
        }
    }
}
