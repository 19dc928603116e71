/*
 * Sets the rigidbody's angular speed cap once when the state is entered; the float parameter
 * converts implicitly to the property's type.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The maximum angular velocity of the rigidbody measured in degrees per second.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Max Angular Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-maxAngularVelocity.html")]
    public sealed class SetMaxAngularVelocity : AbstractRigidbodyAction
    {
        /// <summary>
        /// Starts at 7, so an unedited action writes 7 rather than leaving the rigidbody's own cap
        /// untouched.
        /// </summary>
        [SerializeField]
        private Parameters.FloatParameter maxAngularVelocity = 7.0f;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.maxAngularVelocity = maxAngularVelocity;
            }
        }
    }
}
