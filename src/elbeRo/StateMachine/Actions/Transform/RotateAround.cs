/*
 * Orbits the Transform about a world point and axis by angle degrees on state entry, repeating on
 * each update while everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Transform
{
    [AddComponentMenu("Transform/Transform: RotateAround")]
    public sealed class RotateAround : AbstractTransformAction
    {
        [SerializeField]
        private Vector3Parameter point;

        [SerializeField]
        private Vector3Parameter axis;

        [SerializeField]
        private FloatParameter angle;

        [SerializeField]
        private bool everyFrame;


        public override void OnStateEnter()
        {
            base.OnStateEnter();
            Transform.RotateAround(point, axis, angle);
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            if (everyFrame)
            {
                // Each call adds the full angle with no time scaling. An angle of 90 turns the
                // object a quarter circle per update, changing both its position and its rotation.
                Transform.RotateAround(point, axis, angle);
            }
        }
    }
}
