/*
 * Copies the other 3D Collider into a parameter each time the GameObject's collider listener
 * raises trigger-stay, but only while the state is active. The handler is attached in OnStateEnter
 * and detached in OnStateExit.
 */
namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
    using elbeRo.Physics;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerStay")]
    public sealed class OnTriggerStay : AbstractGameObjectAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, ClassType = typeof(Collider))]
        private ObjectParameter otherCollider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                ColliderEventListener.Get(GameObject).onTriggerStay += this.HandleTriggerEvent;
            }
        }

        public override void OnStateExit()
        {
            if (GameObject)
            {
                ColliderEventListener.Get(GameObject).onTriggerStay -= this.HandleTriggerEvent;
            }

            base.OnStateExit();
        }

        /// <summary>
        /// With several colliders overlapping, the parameter ends up holding whichever one was
        /// reported last.
        /// </summary>
        private void HandleTriggerEvent(Collider otherCollider)
        {
            this.otherCollider.Value = otherCollider;
        }
    }
}
