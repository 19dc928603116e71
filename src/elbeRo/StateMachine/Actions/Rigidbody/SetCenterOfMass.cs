/*
 * On each state entry, copies the configured vector into the rigidbody's center of mass through
 * the parameter's implicit conversion, once per entry; a missing or destroyed rigidbody tests
 * false, so the write is skipped.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The center of mass relative to the transform's origin.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Center Of Mass")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-centerOfMass.html")]
    public sealed class SetCenterOfMass : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter centerOfMass;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                Rigidbody.centerOfMass = centerOfMass;
            }
        }
    }
}
