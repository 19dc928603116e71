/*
 * On state entry, computes the velocity of the Rigidbody2D at a point given in its own local
 * space. That world-space velocity is stored in the veloctiy parameter.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Gets the velocity of the rigidbody at the point relativePoint in global space.
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Relative Point Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D.GetRelativePointVelocity.html")]
    public sealed class GetRelativePointVelocity : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Interpreted relative to the body, so (0, 0) refers to the body's origin and follows it
        /// as it moves and rotates.
        /// </summary>
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter relativePoint;
        
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter veloctiy;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // The input converts implicitly to Vector2. A missing body leaves veloctiy
                // unchanged.
                veloctiy.Value = Rigidbody2D.GetRelativePointVelocity(relativePoint);
            }
        }
    }
}
