/*
 * Assigns the quaternion parameter to the Transform's world rotation on state entry and on every
 * update while everyFrame is set. Nothing is read back.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Set Rotation")]
    public sealed class SetGetRotation : AbstractTransformAction
    {
        [SerializeField]
        private QuaternionParameter rotation;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Transform.rotation = rotation.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Value is read afresh on each update, so a change to the parameter takes effect
                // on the next update.
                Transform.rotation = rotation.Value;
            }
        }
    }
}
