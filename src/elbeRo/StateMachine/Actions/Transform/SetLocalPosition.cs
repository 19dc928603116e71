/*
 * Places the Transform at a position relative to its parent on state entry, and again on each
 * update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Set Local Position")]
    public sealed class SetLocalPosition : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter localPosition;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // The value is in the parent's space, so the parent's scale applies. Under an
            // unrotated parent scaled by 2, local (1,0,0) sits 2 units from it.
            Transform.localPosition = localPosition.Value;
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.localPosition = localPosition.Value;
            }
        }
    }
}
