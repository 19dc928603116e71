/*
 * Gathers every 2D collider overlapping the circle of the given radius around point and stores
 * them as a Collider2D array in the hit reference. The query runs on state entry and repeats on
 * each update while everyFrame is set, replacing the stored array.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Get a list of all colliders that overlap the given circle.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapCircleAll")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCircleAll.html")]
    public sealed class OverlapCircleAll : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter point;
        [SerializeField]
        private FloatParameter radius;
        [SerializeField]
        private FloatParameter angle;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// Negative infinity here and positive infinity for maxDepth apply no Z-depth filter by
        /// default.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is a list of Collider2D.")]
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hit;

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
            // Each call allocates a new array, which is empty rather than null when nothing
            // overlaps, so with everyFrame set a new array is created on every update.
            this.hit.Value = UnityEngine.Physics2D.OverlapCircleAll(this.point, radius, this.layerMask.value, minDepth, maxDepth);
        }
    }
}
