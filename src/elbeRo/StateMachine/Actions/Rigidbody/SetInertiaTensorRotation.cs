/*
 * Entering the state writes the configured quaternion to the rigidbody's inertia tensor rotation,
 * once per entry; the quaternion parameter converts implicitly, and a missing or destroyed
 * rigidbody makes the call a no-op.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The rotation of the inertia tensor.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Inertia Tensor Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-inertiaTensorRotation.html")]
    public sealed class SetInertiaTensorRotation : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.QuaternionParameter inertiaTensorRotation;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                Rigidbody.inertiaTensorRotation = inertiaTensorRotation;
            }
        }
    }
}
