/*
 * Moves the Transform by the translation vector on state entry, and again on each update while
 * everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: Translate")]
    public sealed class Translate : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter translation;

        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            // This overload moves along the object's own axes. Each update adds the full step
            // again, with no time scaling.
            Transform.Translate(translation);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                Transform.Translate(translation);
            }
        }
    }
}
