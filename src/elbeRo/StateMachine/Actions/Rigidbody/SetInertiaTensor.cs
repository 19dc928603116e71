using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The diagonal inertia tensor of mass relative to the center of mass.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Inertia Tensor")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-inertiaTensor.html")]
    public sealed class SetInertiaTensor : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter inertiaTensor;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                // Setting it stops Unity deriving the tensor from the colliders until
                // ResetInertiaTensor is called.
                Rigidbody.inertiaTensor = inertiaTensor;
            }
        }
    }
}
