/*
 * Gathers every 2D collider that contains point and stores them as a Collider2D array in the
 * colliders reference. The query runs on state entry and is repeated on each update while
 * everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Get a list of all colliders that overlap the given point.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapPointAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapPointAll.html")]
    public sealed class OverlapPointAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter point;
        /// <summary>
        /// ~0 selects every layer by default.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// Infinite bounds on both sides leave Z depth unfiltered.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is an array of Collider2D.")]
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter colliders;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PerformCheckBox();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                this.PerformCheckBox();
            }
        }

        private void PerformCheckBox()
        {
            // Unlike OverlapPoint, there is no 32-result cap here. A new array, empty when nothing
            // matches, is stored on each call.
            this.colliders.Value = UnityEngine.Physics2D.OverlapPointAll(this.point, this.layerMask.value, minDepth, maxDepth);
        }
    }
}
