/*
 * Tests whether a capsule between point1 and point2 with the given radius overlaps any collider in
 * layerMask, and writes the answer into hit. The check runs once on state entry and again on each
 * state update when everyFrame is set; it does not move the capsule.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: CheckCapsule")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.CheckCapsule.html")]
    public sealed class CheckCapsule : SerializedAction, IStateMachineAction
    {
        [SerializeField, Tooltip("The center of the sphere at the start of the capsule.")]
        private Vector3Parameter point1;
        [SerializeField, Tooltip("The center of the sphere at the end of the capsule.")]
        private Vector3Parameter point2;
        /// <summary>
        /// Added around both end centers. For example, point1 (0,0,0), point2 (0,3,0) and radius
        /// 0.5 test the space from y = -0.5 to y = 3.5.
        /// </summary>
        [SerializeField]
        private FloatParameter radius;
        [SerializeField]
        private LayerMask layerMask = -1;
        [SerializeField]
        private QueryTriggerInteraction queryTrigger;
        [SerializeField]
        private bool everyFrame;

        /// <summary>
        /// Required output; the check overwrites it on every run.
        /// </summary>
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
            hit.Value = UnityEngine.Physics.CheckCapsule(point1, point2, radius, layerMask.value, queryTrigger);
        }
    }
}
