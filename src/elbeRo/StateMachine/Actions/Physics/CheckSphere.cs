/*
 * Tests whether a sphere of radius around origin overlaps any collider in layerMask, and writes
 * true or false into hit. The check runs on state entry and again on each state update when
 * everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: CheckSphere")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.CheckSphere.html")]
    public sealed class CheckSphere : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector3Parameter origin;

        /// <summary>
        /// For example, origin (0,0,0) and radius 2 report any collider reaching within 2 units of
        /// the origin.
        /// </summary>
        [SerializeField]
        private FloatParameter radius;

        /// <summary>
        /// -1 sets every bit, so all layers are tested by default.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask = -1;

        [SerializeField]
        private QueryTriggerInteraction queryTrigger;

        [SerializeField]
        private bool everyFrame;

        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private BoolParameter hit;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            PerformCheckCapsule();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
            {
                PerformCheckCapsule();
            }
        }

        private void PerformCheckCapsule()
        {
            hit.Value = UnityEngine.Physics.CheckSphere(origin, radius, layerMask.value, queryTrigger);
        }
    }
}
