/*
 * Moves the Transform to a world-space position on state entry, and keeps it there by reassigning
 * it on each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Set Position")]
    public sealed class SetPosition : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter position;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Children move along with it, since their positions are relative to this Transform.
            Transform.position = position.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.position = position.Value;
            }
        }
    }
}
