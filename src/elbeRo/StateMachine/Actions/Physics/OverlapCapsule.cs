/*
 * Collects every collider that touches or lies inside a capsule between point1 and point2 with the
 * given radius, and stores them as an array in colliders. It runs on state entry and, when
 * everyFrame is set, on each state update, replacing the array every time.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: OverlapCapsule")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.OverlapCapsule.html")]
    public sealed class OverlapCapsule : SerializedAction, IStateMachineAction
    {
        [SerializeField, Tooltip("The center of the sphere at the start of the capsule.")]
        private Vector3Parameter point1;
        [SerializeField, Tooltip("The center of the sphere at the end of the capsule.")]
        private Vector3Parameter point2;
        /// <summary>
        /// Surrounds both end centers. For example, point1 (0,0,0), point2 (2,0,0) and radius 1
        /// cover x = -1 to x = 3.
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
        /// Receives an empty array when no collider overlaps the capsule.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference), Tooltip("An array of collider.")]
        private InstanceParameter colliders;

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
            // OverlapCapsule allocates a new array on each call, so everyFrame creates one array
            // per update.
            colliders.Value = UnityEngine.Physics.OverlapCapsule(point1, point2, radius, layerMask.value, queryTrigger);
        }
    }
}
