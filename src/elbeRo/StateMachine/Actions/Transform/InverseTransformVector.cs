/*
 * Converts a world-space vector into the Transform's local space and writes it to result on state
 * entry, repeating on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: InverseTransformVector")]
    public sealed class InverseTransformVector : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter vector;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Rotation and scale apply but position does not. With scale (2,2,2) and no rotation,
            // world (4,0,0) becomes (2,0,0) wherever the Transform sits.
            result.Value = Transform.InverseTransformVector(vector);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = Transform.InverseTransformVector(vector);
            }
        }
    }
}
