using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The rotation direction and magnitude (rotation speed) of the rigidbody when not constrained.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Angular Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-angularVelocity.html")]
    public sealed class SetAngularVelocity : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter angularVelocity;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            // Unity's bool test is false for a missing or destroyed Rigidbody, so the action then
            // leaves everything untouched.
            if (Rigidbody)
            {
                // Units are radians per second.
                Rigidbody.angularVelocity = angularVelocity;
            }
        }
    }
}
