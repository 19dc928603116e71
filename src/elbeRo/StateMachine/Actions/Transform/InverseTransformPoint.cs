/*
 * Maps a world-space point into the local space of the action's Transform and writes it to result,
 * once on state entry and again on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: InverseTransformPoint")]
    public sealed class InverseTransformPoint : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter point;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Position, rotation and scale all count here. For example, an unrotated, unscaled
            // Transform at (1,0,0) turns world point (3,0,0) into local (2,0,0).
            result.Value = Transform.InverseTransformPoint(point);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = Transform.InverseTransformPoint(point);
            }
        }
    }
}
