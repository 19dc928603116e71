/*
 * Sets the Rigidbody2D's angular velocity, in degrees per second, once on state entry. Physics
 * then evolves it freely.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularVelocity.html")]
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Angular Velocity")]
    /// <summary>
    /// The angular velocity of the rigidbody measured in degrees per second.
    /// </summary>
    public sealed class SetAngularVelocity : AbstractRigidbody2DAction
    {
        [SerializeField]
        private FloatParameter angularVelocity;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // For example, 360 makes the body turn one full revolution per second until drag
                // or contacts change it.
                Rigidbody2D.angularVelocity = angularVelocity;
            }
        }
    }
}
