using System;
using UnityEngine;

namespace elbeRo.Physics
{
    /// <summary>
    /// Passes the 2D trigger and collision messages its game object receives on to whoever listens
    /// to its events. Get adds one to a game object that has none.
    /// </summary>
    public class Collider2DEventListener : MonoBehaviour
    {
        public Action<Collider2D> onTriggerEnter;
        public Action<Collider2D> onTriggerStay;
        public Action<Collider2D> onTriggerExit;
        public Action<Collision2D> onCollisionEnter;
        public Action<Collision2D> onCollisionStay;
        public Action<Collision2D> onCollisionExit;

        public static Collider2DEventListener Get(GameObject go)
        {
            Collider2DEventListener listener = go.GetComponent<Collider2DEventListener>();
            return listener ? listener : go.AddComponent<Collider2DEventListener>();
        }

        private void OnTriggerEnter2D(Collider2D other) { if (onTriggerEnter != null) onTriggerEnter(other); }
        private void OnTriggerStay2D(Collider2D other) { if (onTriggerStay != null) onTriggerStay(other); }
        private void OnTriggerExit2D(Collider2D other) { if (onTriggerExit != null) onTriggerExit(other); }
        private void OnCollisionEnter2D(Collision2D collision) { if (onCollisionEnter != null) onCollisionEnter(collision); }
        private void OnCollisionStay2D(Collision2D collision) { if (onCollisionStay != null) onCollisionStay(collision); }
        private void OnCollisionExit2D(Collision2D collision) { if (onCollisionExit != null) onCollisionExit(collision); }
    }
}
