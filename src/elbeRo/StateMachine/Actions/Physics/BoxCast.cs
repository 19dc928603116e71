/*
 * Sweeps a box from center along direction, turned by orientation, and records whether it hit
 * something in hit and the first RaycastHit in hitInfo. The cast runs once on state entry and,
 * when everyFrame is set, again on each state update. Each run overwrites both outputs, so they
 * always reflect the latest sweep.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: BoxCast")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.BoxCast.html")]
    public sealed class BoxCast : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector3Parameter center;

        [SerializeField]
        private Vector3Parameter halfExtend;

        [SerializeField]
        private Vector3Parameter direction;

        [SerializeField]
        private QuaternionParameter orientation;

        /// <summary>
        /// Infinity by default, so the sweep has no length limit unless one is set.
        /// </summary>
        [SerializeField]
        private FloatParameter maxDistance = float.PositiveInfinity;

        /// <summary>
        /// -1 sets every bit, so by default every layer is tested.
        /// </summary>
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

            PerformBoxCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
            {
                PerformBoxCast();
            }
        }

        private void PerformBoxCast()
        {
            // The local hitInfo hides the field, hence this.hitInfo on the next line. When nothing
            // is hit, the stored value is a default RaycastHit with no collider.
            hit.Value = UnityEngine.Physics.BoxCast(center, halfExtend, direction, out var hitInfo, orientation, maxDistance, layerMask.value, queryTrigger);
            this.hitInfo.Value = hitInfo;
        }
    }
}
