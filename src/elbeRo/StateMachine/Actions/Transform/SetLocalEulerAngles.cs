/*
 * Sets the Transform's rotation relative to its parent from Euler angles in degrees, once on state
 * entry and on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Set Local Euler Angles")]
    public sealed class SetLocalEulerAngles : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter localEulerAngles;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // With no parent, local and world rotation are the same, so this then acts like a
            // world-angle set.
            Transform.localEulerAngles = localEulerAngles.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.localEulerAngles = localEulerAngles.Value;
            }
        }
    }
}
