/*
 * Converts a local-space direction into world space and writes it to result, once on state entry
 * and on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: TransformDirection")]
    public sealed class TransformDirection : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter direction;

        [SerializeField]
        private bool everyFrame;

        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private Vector3Parameter result;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Only rotation applies, not scale or position, so the length is kept. Local (0,0,1)
            // on an object turned 90 degrees about y gives (1,0,0).
            result.Value = Transform.TransformDirection(direction);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                result.Value = Transform.TransformDirection(direction);
            }
        }
    }
}
