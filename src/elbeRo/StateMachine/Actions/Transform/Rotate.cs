/*
 * Rotates the Transform by the given Euler angles in the chosen Space on state entry, and again on
 * every update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Rotate")]
    public sealed class Rotate : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter eulerAngles;

        [SerializeField]
        private Space space;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Transform.Rotate(eulerAngles, space);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // The same step is added on each update with no time scaling. So 10 degrees about
                // y over 30 updates adds up to a 300 degree turn.
                Transform.Rotate(eulerAngles, space);
            }
        }
    }
}
