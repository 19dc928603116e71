/*
 * Sweeps a capsule, given by two end-sphere centers and a radius, along direction, and records
 * whether it hit something in hit and the first RaycastHit in hitInfo. The cast runs on state
 * entry and, when everyFrame is set, on every state update, overwriting both outputs each time.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: CapsuleCast")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.CapsuleCast.html")]
    public sealed class CapsuleCast : SerializedAction, IStateMachineAction
    {
        [SerializeField, Tooltip("The center of the sphere at the start of the capsule.")]
        private Vector3Parameter point1;
        [SerializeField, Tooltip("The center of the sphere at the end of the capsule.")]
        private Vector3Parameter point2;
        /// <summary>
        /// Added around both end centers. For example, point1 (0,0,0), point2 (0,2,0) and radius
        /// 0.5 give a capsule from y = -0.5 to y = 2.5.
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

        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
        private BoolParameter hit;

        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hitInfo;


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
            // The local hitInfo hides the field, hence this.hitInfo below. On a miss, the stored
            // value is a default RaycastHit with no collider.
            hit.Value = UnityEngine.Physics.CapsuleCast(point1, point2, radius, direction, out var hitInfo, maxDistance, layerMask.value, queryTrigger);
            this.hitInfo.Value = hitInfo;
        }
    }
}
