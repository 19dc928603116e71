/*
 * Tests once on state entry whether any collider attached to the Rigidbody2D contains a
 * world-space point, and stores the answer in a BoolParameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.OverlapPoint.html")]
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: OverlapPoint")]
    /// <summary>
    /// Check to see if the rigidbody2D's collider overlaps a point in space.
    /// </summary>
    public sealed class OverlapPoint : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Converted implicitly to Vector2 when passed to OverlapPoint.
        /// </summary>
        [SerializeField]
        private Vector2Parameter worldPoint;

        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private BoolParameter overlaps;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // False is written when no attached collider covers the point. When the body is
                // missing, nothing is written.
                overlaps.Value = Rigidbody2D.OverlapPoint(worldPoint);
            }
        }
    }
}
