using System;
using UnityEngine;

namespace elbeRo.Physics
{
    /// <summary>
    /// Passes the trigger and collision messages its game object receives on to whoever listens
    /// to its events. Get adds one to a game object that has none.
    /// </summary>
    public class ColliderEventListener : MonoBehaviour
    {
        public Action<Collider> onTriggerEnter;
        public Action<Collider> onTriggerStay;
        public Action<Collider> onTriggerExit;
        public Action<Collision> onCollisionEnter;
        public Action<Collision> onCollisionStay;
        public Action<Collision> onCollisionExit;

        public static ColliderEventListener Get(GameObject go)
        {
            ColliderEventListener listener = go.GetComponent<ColliderEventListener>();
            return listener ? listener : go.AddComponent<ColliderEventListener>();
        }

        private void OnTriggerEnter(Collider other) { if (onTriggerEnter != null) onTriggerEnter(other); }
        private void OnTriggerStay(Collider other) { if (onTriggerStay != null) onTriggerStay(other); }
        private void OnTriggerExit(Collider other) { if (onTriggerExit != null) onTriggerExit(other); }
        private void OnCollisionEnter(Collision collision) { if (onCollisionEnter != null) onCollisionEnter(collision); }
        private void OnCollisionStay(Collision collision) { if (onCollisionStay != null) onCollisionStay(collision); }
        private void OnCollisionExit(Collision collision) { if (onCollisionExit != null) onCollisionExit(collision); }
    }
}
