/*
 * Transforms a world-space direction into the Rigidbody2D's local space once on state entry.
 * Unlike a point conversion, only the body's rotation affects the result, not its position.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Vector")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetVector.html")]
    /// <summary>
    /// Transforms a vector in global space into the rigidbody's coordinate space.
    /// </summary>
    public sealed class GetVector : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Treated as a direction, so its length is preserved by the conversion.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter worldVector;
        
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter localVector;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // For example, with the body rotated 90 degrees, world vector (0, 1) becomes local
                // (1, 0).
                localVector.Value = Rigidbody2D.GetVector(worldVector);
            }
        }
    }
}
