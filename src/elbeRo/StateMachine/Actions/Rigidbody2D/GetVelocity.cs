/*
 * Reads the Rigidbody2D's linear velocity into a Vector2Parameter when the state is entered. If
 * everyFrame is enabled, it reads it again on each state update.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Get Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-velocity.html")]
    /// <summary>
    /// The velocity vector of the rigidbody2D.
    /// </summary>
    public sealed class GetVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        [Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter velocity;
        
        /// <summary>
        /// Leave off to capture a single sample, or enable to keep the parameter current while the
        /// state runs.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                velocity.Value = Rigidbody2D.velocity;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // A missing or destroyed body skips the copy, so the parameter keeps the last velocity
            // written.
            if(everyFrame && Rigidbody2D)
            {
                velocity.Value = Rigidbody2D.velocity;
            }
        }
    }
}
