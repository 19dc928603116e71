/*
 * Maps a point from the Transform's local space into world space and writes it to result on state
 * entry, and on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: TransformPoint")]
    public sealed class TransformPoint : AbstractTransformAction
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
            // Position, rotation and scale all apply. An unrotated Transform at (1,0,0) with scale
            // 2 maps local (1,0,0) to (3,0,0).
            result.Value = Transform.TransformPoint(point);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = Transform.TransformPoint(point);
            }
        }
    }
}
