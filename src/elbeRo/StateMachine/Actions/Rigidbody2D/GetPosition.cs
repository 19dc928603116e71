/*
 * Copies the Rigidbody2D's world position into a Vector2Parameter on state entry. When everyFrame
 * is set, it copies it again on every state update, so the parameter tracks the body while the
 * state is active.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-position.html")]
    /// <summary>
    /// Gets the world position of the Rigidbody.
    /// </summary>
    public sealed class GetPosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter position;

        /// <summary>
        /// When false, the parameter holds the entry-time snapshot for the rest of the state.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
              
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if(Rigidbody2D)
            {
                position.Value = Rigidbody2D.position;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Both conditions are rechecked on each update, so a body destroyed mid-state simply
            // stops the copying.
            if(everyFrame && Rigidbody2D)
            {
                position.Value = Rigidbody2D.position;
            }
        }
    }
}
