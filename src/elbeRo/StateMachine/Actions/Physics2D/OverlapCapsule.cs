/*
 * Finds one 2D collider overlapping a capsule centred on point with the given size, direction and
 * rotation angle. It stores that Collider2D, or null, in the collider reference. The query runs on
 * state entry and repeats on each update only while everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Check if a collider exists in a Capsule region of space.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapCapsule")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapCapsule.html")]
    public sealed class OverlapCapsule : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter point;
        [SerializeField]
        private Vector2Parameter size;
        /// <summary>
        /// Selects whether the capsule's rounded ends lie along its vertical or its horizontal
        /// axis.
        /// </summary>
        [SerializeField]
        private CapsuleDirection2D capsuleDirection;
        [SerializeField]
        private FloatParameter angle;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// Negative infinity here and positive infinity for maxDepth leave Z depth unfiltered.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private QueryTriggerInteraction queryTrigger;
        [SerializeField]
        private bool everyFrame;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private ObjectParameter collider;


        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PerformCheckCapsule();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                this.PerformCheckCapsule();
            }
        }

        private void PerformCheckCapsule()
        {
            // Unlike OverlapBox, this stores the Collider2D itself rather than its GameObject.
            this.collider.Value = UnityEngine.Physics2D.OverlapCapsule(this.point, this.size, this.capsuleDirection, this.angle, this.layerMask.value, minDepth, maxDepth);
        }
    }
}
