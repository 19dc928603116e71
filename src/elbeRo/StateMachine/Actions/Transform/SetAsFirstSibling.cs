/*
 * Moves the Transform to the front of its parent's child list on state entry, and again on each
 * update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: SetAsFirstSibling")]
    public sealed class SetAsFirstSibling : AbstractTransformAction
    {

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Transform.SetAsFirstSibling();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Repeating this keeps it first even after other siblings are moved ahead of it.
                Transform.SetAsFirstSibling();
            }
        }
    }
}
