/*
 * Casts a segment from start to end against 2D colliders and writes the first hit, as a
 * RaycastHit2D, into the hitInfo reference. This happens once on state entry and again on each
 * update when everyFrame is set.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
    /// <summary>
    /// Returns true if there is any collider intersecting the line  between start and end.
    /// XYZ or XY (2D).
    /// </summary>
    [AddComponentMenu("Physics2D/Physics2D: Linecast")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.Linecast.html")]
    public sealed class Linecast : SerializedAction, IStateMachineAction
    {
        [SerializeField]
        private Vector2Parameter start;
        [SerializeField]
        private Vector2Parameter end;
        /// <summary>
        /// ~0 sets every bit, so colliders on all layers are tested by default.
        /// </summary>
        [SerializeField]
        private LayerMask layerMask = ~0;
        [SerializeField]
        private FloatParameter minDepth = float.NegativeInfinity;
        [SerializeField]
        private bool everyFrame;
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private InstanceParameter hitInfo;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            PerformLineCast();
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (this.everyFrame)
            {
                PerformLineCast();
            }
        }

        private void PerformLineCast()
        {
            // Only minDepth is passed, so the upper Z bound stays at Unity's default. On a miss
            // the stored hit has a null collider.
            this.hitInfo.Value = UnityEngine.Physics2D.Linecast(this.start, this.end, this.layerMask.value, minDepth);
        }
    }
}
