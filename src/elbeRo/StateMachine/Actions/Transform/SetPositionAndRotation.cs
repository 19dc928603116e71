/*
 * Sets the Transform's world position and world rotation together in one call on state entry,
 * repeating on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: SetPositionAndRotation")]
    public sealed class SetPositionAndRotation : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter position;

        [SerializeField]
        private QuaternionParameter rotation;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Both parameter values are read at call time and applied in a single call, instead of
            // as two separate position and rotation assignments.
            Transform.SetPositionAndRotation(position.Value, rotation.Value);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.SetPositionAndRotation(position.Value, rotation.Value);
            }
        }
    }
}
