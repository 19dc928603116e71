/*
 * Finds one 2D collider overlapping the circle of the given radius around point and stores that
 * Collider2D, or null, in the collider reference. It runs on state entry and again on each update
 * when everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Check if a collider exists in a circular region of space.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapCircle")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCircle.html")]
    public sealed class OverlapCircle : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter point;
        [SerializeField]
        private FloatParameter radius;
        [SerializeField]
        private FloatParameter angle;
        /// <summary>
        /// ~0 sets every layer bit, so by default no layer is excluded.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// With infinite depth bounds on both sides, Z position does not filter the results.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is a collider.")]
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private ObjectParameter collider;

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
            // When several colliders overlap, only one is returned. OverlapCircleAll is needed to
            // get all of them.
            this.collider.Value = UnityEngine.Physics2D.OverlapCircle(this.point, this.radius, this.layerMask.value, minDepth, maxDepth);
        }
    }
}
