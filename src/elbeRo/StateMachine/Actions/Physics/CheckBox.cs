/*
 * Tests whether a box at center, turned by orientation, overlaps any collider in layerMask, and
 * writes true or false into hit. There is no sweep: only the box's current placement is checked,
 * once on state entry and again on each update when everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics
{
    [AddComponentMenu("Physics/Physics: CheckBox")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics.CheckBox.html")]
    public sealed class CheckBox : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector3Parameter center;

        /// <summary>
        /// Half sizes: halfExtend (1, 0.5, 1) describes a box 2 by 1 by 2 units.
        /// </summary>
        [SerializeField]
        private Vector3Parameter halfExtend;

        [SerializeField]
        private QuaternionParameter orientation;

        [SerializeField]
        private LayerMask layerMask = -1;

        [SerializeField]
        private QueryTriggerInteraction queryTrigger;

        [SerializeField]
        private bool everyFrame;

        /// <summary>
        /// Required output; the check writes it on every run.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private BoolParameter hit;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            PerformCheckBox();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame)
            {
                PerformCheckBox();
            }
        }

        private void PerformCheckBox()
        {
            hit.Value = UnityEngine.Physics.CheckBox(center, halfExtend, orientation, layerMask.value, queryTrigger);
        }
    }
}
