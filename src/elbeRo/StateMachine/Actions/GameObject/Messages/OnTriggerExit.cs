/*
 * Records the other 3D Collider in a state-machine parameter each time the GameObject's collider
 * listener raises trigger-exit. The handler is subscribed on state entry and removed on state
 * exit, so exits outside the state are ignored.
 */
namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
    using elbeRo.Physics;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerExit")]
    public sealed class OnTriggerExit : AbstractGameObjectAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, ClassType = typeof(Collider))]
        private ObjectParameter otherCollider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                ColliderEventListener.Get(GameObject).onTriggerExit += this.HandleTriggerEvent;
            }
        }

        public override void OnStateExit()
        {
            if (GameObject)
            {
                ColliderEventListener.Get(GameObject).onTriggerExit -= this.HandleTriggerEvent;
            }

            base.OnStateExit();
        }

        /// <summary>
        /// The parameter keeps the last collider reported; leaving the state does not reset it.
        /// </summary>
        private void HandleTriggerEvent(Collider otherCollider)
        {
            this.otherCollider.Value = otherCollider;
        }
    }
}
