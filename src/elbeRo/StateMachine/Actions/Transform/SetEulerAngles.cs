/*
 * Sets the Transform's world rotation from Euler angles in degrees on state entry, and reapplies
 * it on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Set Euler Angles")]
    public sealed class SetEulerAngles : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter eulerAngles;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Transform.eulerAngles = eulerAngles.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Reassigning on each update puts this rotation back over any change made to it
                // since the last update.
                Transform.eulerAngles = eulerAngles.Value;
            }
        }
    }
}
