using System;
using UnityEngine;

namespace elbeRo.Physics
{
    /// <summary>
    /// Passes the trigger messages of its game object on to its events, together with the
    /// object's own collider. Colliders outside targetLayerMask, and triggers when ignoreTrigger
    /// is set, are left out.
    /// </summary>
    [AddComponentMenu("elbeRo/Physics/Trigger Delegate")]
    public class TriggerDelegate : MonoBehaviour
    {
        /// <summary>
        /// The arguments are this object's collider and the other collider.
        /// </summary>
        public event Action<Collider, Collider> TriggerEnter;
        public event Action<Collider, Collider> TriggerStay;
        public event Action<Collider, Collider> TriggerExit;

        public LayerMask targetLayerMask = -1;

        public bool ignoreTrigger;

        private Collider ownCollider;

        private void Awake()
        {
            ownCollider = GetComponent<Collider>();
        }

        private void OnTriggerEnter(Collider other)
        {
            Raise(TriggerEnter, other);
        }

        private void OnTriggerStay(Collider other)
        {
            Raise(TriggerStay, other);
        }

        private void OnTriggerExit(Collider other)
        {
            Raise(TriggerExit, other);
        }

        private void Raise(Action<Collider, Collider> handler, Collider other)
        {
            if (handler == null || !other)
            {
                return;
            }

            if ((targetLayerMask.value & (1 << other.gameObject.layer)) == 0 || (ignoreTrigger && other.isTrigger))
            {
                return;
            }

            handler(ownCollider, other);
        }
    }
}
