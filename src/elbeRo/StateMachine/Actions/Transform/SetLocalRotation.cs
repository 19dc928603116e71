/*
 * Assigns a quaternion as the Transform's rotation relative to its parent, on state entry and
 * again on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Set Local Rotation")]
    public sealed class SetLocalRotation : AbstractTransformAction
    {
        [SerializeField]
        private QuaternionParameter localRotation;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // The parent's rotation is combined on top of this one, so the world rotation follows
            // whenever the parent turns.
            Transform.localRotation = localRotation.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.localRotation = localRotation.Value;
            }
        }
    }
}
