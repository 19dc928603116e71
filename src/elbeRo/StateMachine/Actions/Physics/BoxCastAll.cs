/*
 * Sweeps a box from center along direction and stores all the hits as a RaycastHit array in hits.
 * It runs on state entry and, when everyFrame is set, on each state update, replacing the array
 * every time.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: BoxCastAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.BoxCastAll.html")]
    public sealed class BoxCastAll : SerializedAction, IStateMachineAction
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
        /// Infinity by default, so the sweep has no length limit; a layerMask of -1 tests every
        /// layer.
        /// </summary>
        [SerializeField]
        private FloatParameter maxDistance = float.PositiveInfinity;
        [SerializeField]
        private LayerMask layerMask = -1;
        [SerializeField]
        private QueryTriggerInteraction queryTrigger;
        [SerializeField]
        private bool everyFrame;
        /// <summary>
        /// Receives an empty array when nothing is hit; the order of the hits is not guaranteed.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference), Tooltip("The result is an array of RaycastHits")]
        private InstanceParameter hits;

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
            // BoxCastAll allocates a fresh array on each call, so everyFrame creates one new array
            // per update.
            hits.Value = UnityEngine.Physics.BoxCastAll(center, halfExtend, direction, orientation, maxDistance, layerMask.value, queryTrigger);
        }
    }
}
