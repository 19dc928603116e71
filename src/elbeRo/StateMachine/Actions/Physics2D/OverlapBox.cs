/*
 * Finds one 2D collider overlapping a box centred on point with the given size and rotation angle.
 * It then stores that collider's GameObject, or null, in the collider reference. It runs on state
 * entry and again on each update when everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Check if a collider exists in a rectangular region of space.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapBox")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapBox.html")]
    public sealed class OverlapBox : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter point;
        [SerializeField]
        private Vector2Parameter size;
        /// <summary>
        /// Rotation of the box, in degrees.
        /// </summary>
        [SerializeField]
        private FloatParameter angle;
        [SerializeField]
        private LayerMask layerMask = ~0;
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        /// <summary>
        /// The value written here is the hit collider's GameObject, not the Collider2D component.
        /// </summary>
        [Tooltip("The result is a Collider2D.")]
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
            Collider2D hit = UnityEngine.Physics2D.OverlapBox(point, size, angle, this.layerMask.value, minDepth, maxDepth);
            // Unity's null check turns a miss into a null value instead of reading gameObject from
            // a missing collider.
            this.collider.Value = hit != null ? hit.gameObject : null;
        }
    }
}
