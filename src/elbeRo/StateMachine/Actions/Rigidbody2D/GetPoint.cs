/*
 * Converts a world-space point into the Rigidbody2D's local coordinates once on state entry. It
 * reads the input from one Vector2Parameter and writes the result to another.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Point")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetPoint.html")]
    /// <summary>
    /// Converts a point in world-space into a point relative to the rigidbody's coordinate-space.
    /// </summary>
    public sealed class GetPoint : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Read on entry and passed straight to GetPoint through the parameter's implicit
        /// conversion to Vector2.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter worldPoint;
        
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter localPoint;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // For example, a body at (2, 0) with zero rotation maps world point (3, 1) to
                // local (1, 1).
                localPoint.Value = Rigidbody2D.GetPoint(worldPoint);
            }
        }
    }
}
