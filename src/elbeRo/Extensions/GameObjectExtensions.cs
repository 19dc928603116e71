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

        /// <summary>
        /// Sets the active flag and tells the object and its children through the
        /// OnParentSetActive(bool) message: after activating, or before deactivating, so that
        /// the message reaches them while they are active.
        /// </summary>
        public static void SetActiveAndNotifyChildren(this GameObject gameObject, bool active)
        {
            if (active)
                gameObject.SetActive(true);

            gameObject.BroadcastMessage("OnParentSetActive", active, SendMessageOptions.DontRequireReceiver);

            if (!active)
                gameObject.SetActive(false);
        }

        /// <summary>
        /// Switches the object's collider on or off, so it can or cannot be touched. Without a
        /// collider, nothing changes.
        /// </summary>
        public static void SetInteractable(this GameObject gameObject, bool interactable)
        {
            Collider collider = gameObject.GetComponent<Collider>();
            if (collider)
                collider.enabled = interactable;
        }

        /// <summary>
        /// Sets the layer of the object and, with includeChildren, of all its descendants.
        /// </summary>
        public static void SetLayer(this GameObject gameObject, int layer, bool includeChildren = false)
        {
            gameObject.layer = layer;
            if (!includeChildren)
                return;

            foreach (Transform child in gameObject.transform)
                child.gameObject.SetLayer(layer, true);
        }

        /// <summary>
        /// The first descendant (depth first, children in order) whose name equals name under the
        /// given comparison, or null.
        /// </summary>
        public static GameObject FindChildWithName(this GameObject gameObject, string name, StringComparison comparison)
        {
            foreach (Transform child in gameObject.transform)
            {
                if (string.Equals(child.name, name, comparison))
                    return child.gameObject;

                GameObject found = child.gameObject.FindChildWithName(name, comparison);
                if (found)
                    return found;
            }

            return null;
        }

        /// <summary>
        /// The centre of the bounds of the object's colliders and those of its children, or its
        /// position when it has none.
        /// </summary>
        public static Vector3 GetWorldCenter(this GameObject gameObject)
        {
            Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
            if (colliders.Length == 0)
                return gameObject.transform.position;

            Bounds bounds = colliders[0].bounds;
            for (int i = 1; i < colliders.Length; ++i)
                bounds.Encapsulate(colliders[i].bounds);

            return bounds.center;
        }

        /// <summary>
        /// Destroys the object; as with Object.Destroy, it goes at the end of the frame.
        /// </summary>
        public static void Destroy(this GameObject gameObject)
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
