/*
 * Moves the Transform to the end of its parent's child list on state entry, and again on each
 * update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: SetAsLastSibling")]
    public sealed class SetAsLastSibling : AbstractTransformAction
    {

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Transform.SetAsLastSibling();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Repeating this keeps it last even after other siblings are moved behind it.
                Transform.SetAsLastSibling();
            }
        }
    }
}
