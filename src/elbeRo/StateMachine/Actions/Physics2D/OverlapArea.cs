/*
 * Looks for one 2D collider inside the axis-aligned rectangle whose opposite corners are pointA
 * and pointB. It stores that collider, or null, in the collider reference. The check runs on state
 * entry and repeats on each update only when everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Check if a collider exists in a rectangular region of space.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: OverlapArea")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.OverlapArea.html")]
    public sealed class OverlapArea : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter pointA;
        [SerializeField]
        private Vector2Parameter pointB;
        [SerializeField]
        private LayerMask layerMask = ~0;
        /// <summary>
        /// Together with maxDepth's positive infinity, this default applies no Z-depth filter, so
        /// colliders at any depth are found.
        /// </summary>
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private FloatParameter maxDepth = float.PositiveInfinity;
        [SerializeField]
        private bool everyFrame;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter collider;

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
            // The corners are diagonally opposite, so (2,3) and (0,0) cover the same rectangle as
            // (0,0) and (2,3).
            this.collider.Value = UnityEngine.Physics2D.OverlapArea(this.pointA, this.pointB, this.layerMask.value, minDepth, maxDepth);
        }
    }
}
