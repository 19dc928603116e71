/*
 * Stores the other Collider2D in a parameter when the GameObject's 2D listener raises
 * trigger-exit. Subscription is bound to the state: it is added on entry and removed on exit, so
 * the two calls must stay paired.
 */
namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
    using elbeRo.Physics;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerExit2D")]
    public sealed class OnTriggerExit2D : AbstractGameObjectAction
    {
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, ClassType = typeof(Collider2D))]
        [SerializeField]
        private ObjectParameter otherCollider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                Collider2DEventListener.Get(GameObject).onTriggerExit += this.HandleTriggerEvent;
            }
        }

        public override void OnStateExit()
        {
            if (GameObject)
            {
                // If the GameObject was destroyed meanwhile, this check fails and the handler is
                // not detached.
                Collider2DEventListener.Get(GameObject).onTriggerExit -= this.HandleTriggerEvent;
            }

            base.OnStateExit();
        }

        private void HandleTriggerEvent(Collider2D otherCollider2D)
        {
            this.otherCollider.Value = otherCollider2D;
        }
    }
}
