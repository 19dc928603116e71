/*
 * On each state entry, switches collision detection on the rigidbody on or off from a bool
 * parameter, and does nothing if the rigidbody is missing or destroyed.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Should collision detection be enabled? (By default always enabled).
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Detect Collisions")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-detectCollisions.html")]
    public sealed class SetDetectCollisions : AbstractRigidbodyAction
    {
        /// <summary>
        /// Starts as true through the parameter's implicit conversion from bool.
        /// </summary>
        [SerializeField]
        private Parameters.BoolParameter detectCollisions = true;
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.detectCollisions = detectCollisions;
            }
        }
    }
}
