/*
 * Sets the world rotation of the action's GameObject from a quaternion parameter on state entry.
 * With everyFrame it repeats this on each state update, so the rotation tracks a parameter that
 * changes during the state. A missing GameObject skips both writes.
 */
namespace elbeRo.StateMachine.Actions.GameObject
{
    using elbeRo.StateMachine.Parameters;

    using UnityEngine;

    [AddComponentMenu("GameObject/Set Rotation")]
    public sealed class SetRotation : AbstractGameObjectAction
    {
        [SerializeField]
        private QuaternionParameter rotation;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (GameObject)
            {
                this.GameObject.transform.rotation = this.rotation;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame && GameObject)
            {
                this.GameObject.transform.rotation = this.rotation;
            }
        }
    }
}
