using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Freezes both the rotation of the rigidbody in the physics solver. This is the same as freezing rotation on all axes.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Freeze Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-freezeRotation.html")]
    public sealed class SetFreezeRotation : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.BoolParameter freezeRotation = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                // True sets all three rotation flags in constraints, so it overlaps with whatever
                // SetConstraints wrote.
                Rigidbody.freezeRotation = freezeRotation;
            }
        }
    }
}
