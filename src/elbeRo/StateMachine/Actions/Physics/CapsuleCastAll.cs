/*
 * Sweeps a capsule, given by two end-sphere centers and a radius, along direction, and stores
 * every hit as a RaycastHit array in hits. It runs on state entry and, when everyFrame is set, on
 * each state update, replacing the array every time.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: CapsuleCastAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.CapsuleCastAll.html")]
    public sealed class CapsuleCastAll : SerializedAction, IStateMachineAction
    {
        [SerializeField, Tooltip("The center of the sphere at the start of the capsule.")]
        private Vector3Parameter point1;
        [SerializeField, Tooltip("The center of the sphere at the end of the capsule.")]
        private Vector3Parameter point2;
        /// <summary>
        /// Surrounds both end centers. For example, point1 (0,0,0), point2 (0,0,4) and radius 1
        /// span z = -1 to z = 5.
        /// </summary>
        [SerializeField]
        private FloatParameter radius;
        [SerializeField]
        private Vector3Parameter direction;
        [SerializeField]
        private FloatParameter maxDistance = float.PositiveInfinity;
        [SerializeField]
        private LayerMask layerMask = -1;
        [SerializeField]
        private QueryTriggerInteraction queryTrigger;
        [SerializeField]
        private bool everyFrame;
        /// <summary>
        /// Receives an empty array when the sweep hits nothing.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference), Tooltip("The result is an array of RaycastHits")]
        private InstanceParameter hits;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            PerformCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
            {
                PerformCast();
            }
        }

        private void PerformCast()
        {
            // CapsuleCastAll allocates a new array on each call, so everyFrame produces one array
            // per update.
            hits.Value = UnityEngine.Physics.CapsuleCastAll(point1, point2, radius, direction, maxDistance, layerMask.value, queryTrigger);
        }
    }
}
