/*
 * Keeps a parameter set to the Collider2D reported by the GameObject's 2D trigger-stay event. It
 * listens only from state entry to state exit.
 */
namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
    using elbeRo.Physics;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerStay2D")]
    public sealed class OnTriggerStay2D : AbstractGameObjectAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, ClassType = typeof(Collider2D))]
        private ObjectParameter otherCollider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                Collider2DEventListener.Get(GameObject).onTriggerStay += this.HandleTriggerEvent;
            }
        }

        public override void OnStateExit()
        {
            if (GameObject)
            {
                Collider2DEventListener.Get(GameObject).onTriggerStay -= this.HandleTriggerEvent;
            }

            base.OnStateExit();
        }

        /// <summary>
        /// Overwritten on every report, so with several overlapping colliders the last one reported
        /// wins; nothing clears it when the state exits.
        /// </summary>
        private void HandleTriggerEvent(Collider2D otherCollider2D)
        {
            this.otherCollider.Value = otherCollider2D;
        }
    }
}
