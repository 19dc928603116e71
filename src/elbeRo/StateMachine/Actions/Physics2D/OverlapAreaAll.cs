/*
 * Collects every 2D collider overlapping the axis-aligned rectangle spanned by the opposite
 * corners pointA and pointB. It stores them as a Collider2D array in the colliders reference. The
 * query runs on state entry and again on each update while everyFrame is set, replacing the array
 * each time.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Get a list of all colliders that overlap the given rectangular region.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapAreaAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapAreaAll.html")]
    public sealed class OverlapAreaAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter pointA;
        [SerializeField]
        private Vector2Parameter pointB;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// With maxDepth at positive infinity, this default leaves Z depth unfiltered.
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
            // An empty array, not null, is stored when nothing overlaps.
            this.colliders.Value = UnityEngine.Physics2D.OverlapAreaAll(this.pointA, this.pointB, this.layerMask.value, minDepth, maxDepth);
        }
    }
}
