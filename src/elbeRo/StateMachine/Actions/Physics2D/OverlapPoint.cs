/*
 * Finds the 2D colliders that contain point, filtered by contactFilter, and stores them as a
 * Collider2D array in the colliders reference. This happens on state entry and again on each
 * update when everyFrame is set.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Check if a collider overlaps a point in space.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapPoint")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapPoint.html")]
    public sealed class OverlapPoint : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter point;
        /// <summary>
        /// Unlike OverlapPointAll, the layer and depth limits come from this filter rather than
        /// from separate fields.
        /// </summary>
        [SerializeField]
        private ContactFilter2D contactFilter;
        [SerializeField]
        private bool everyFrame;
        [Tooltip("The result is a collider.")]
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
            // Results are capped at 32, and the returned count trims the array, so no hit leaves
            // an empty array.
            Collider2D[] colliders = new Collider2D[32];
            int count = UnityEngine.Physics2D.OverlapPoint(point, this.contactFilter, colliders);
            System.Array.Resize(ref colliders, count);
            this.colliders.Value = colliders;
        }
    }
}
