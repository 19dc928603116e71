/*
 * Moves the Transform to the given slot in its parent's child list on state entry, and again on
 * each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: SetSiblingIndex")]
    public sealed class SetSiblingIndex : AbstractTransformAction
    {
        [SerializeField]
        private IntParameter index;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // Index 0 puts it first, and the other siblings keep their relative order around it.
            Transform.SetSiblingIndex(index.Value);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.SetSiblingIndex(index.Value);
            }
        }
    }
}
