/*
 * On state entry, copies a float parameter into the rigidbody's maximum depenetration velocity,
 * the speed limit used when the body is pushed out of overlapping colliders; a missing or
 * destroyed rigidbody skips the write entirely.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The maximum velocity of a rigidbody when moving out of penetrating state.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Max Depenetration Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-maxDepenetrationVelocity.html")]
    public sealed class SetMaxDepenetrationVelocity : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.FloatParameter maxDepenetrationVelocity;
       
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.maxDepenetrationVelocity = maxDepenetrationVelocity;
            }
        }
    }
}
