/*
 * Casts a line segment from start to end and records whether it hit something in hit and the first
 * RaycastHit in hitInfo. It runs on state entry and, when everyFrame is set, on each state update,
 * overwriting both outputs.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: Linecast")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.Linecast.html")]
    public sealed class Linecast : SerializedAction, IStateMachineAction
    {
        /// <summary>
        /// The segment's own length sets the reach; start (0,0,0) and end (0,0,10) test 10 units
        /// along z.
        /// </summary>
        [SerializeField]
        private Vector3Parameter start;

        [SerializeField]
        private Vector3Parameter end;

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

            PerformLineCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
            {
                PerformLineCast();
            }
        }

        private void PerformLineCast()
        {
            // The local hitInfo hides the field, hence this.hitInfo below. On a miss, the stored
            // value is a default RaycastHit with no collider.
            hit.Value = UnityEngine.Physics.Linecast(start, end, out var hitInfo, layerMask.value, queryTrigger);
            this.hitInfo.Value = hitInfo;
        }
    }
}
