/*
 * Turns the Transform so its forward axis points at the target world position on state entry, and
 * re-aims it on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: LookAt")]
    public sealed class LookAt : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter target;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // target is handed straight to LookAt, which relies on an implicit conversion of the
            // parameter.
            Transform.LookAt(target);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.LookAt(target);
            }
        }
    }
}
