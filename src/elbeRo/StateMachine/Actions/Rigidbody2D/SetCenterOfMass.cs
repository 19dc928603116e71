/*
 * Assigns a local-space center of mass from a Vector2Parameter to the Rigidbody2D once when the
 * state is entered.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Center Of Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-centerOfMass.html")]
    /// <summary>
    /// Sets the center of mass of the rigidbody2D.
    /// </summary>
    public sealed class SetCenterOfMass : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Vector2Parameter centerOfMass;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // The value is relative to the body, so (0, -1) moves the balance point one unit
                // below the body's origin.
                Rigidbody2D.centerOfMass = centerOfMass;
            }
        }
    }
}
