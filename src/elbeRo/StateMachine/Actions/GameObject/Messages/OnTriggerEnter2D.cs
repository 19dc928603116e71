/*
 * Writes the other Collider2D into a state-machine parameter whenever the GameObject's 2D listener
 * raises its trigger-enter event. The handler is attached only between OnStateEnter and
 * OnStateExit, so contacts are recorded only while the state is active.
 */
namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
    using elbeRo.Physics;
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Messages/GameObject: OnTriggerEnter2D")]
    public sealed class OnTriggerEnter2D : AbstractGameObjectAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, ClassType = typeof(Collider2D))]
        private ObjectParameter otherCollider;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                Collider2DEventListener.Get(GameObject).onTriggerEnter += this.HandleTriggerEvent;
            }
        }

        public override void OnStateExit()
        {
            if (GameObject)
            {
                Collider2DEventListener.Get(GameObject).onTriggerEnter -= this.HandleTriggerEvent;
            }

            base.OnStateExit();
        }

        private void HandleTriggerEvent(Collider2D otherCollider2D)
        {
            // Each new contact overwrites the previous one, and nothing here clears the value when
            // the state exits.
            this.otherCollider.Value = otherCollider2D;
        }
    }
}
