/*
 * Makes the rigidbody kinematic or dynamic once on state entry, from a bool parameter that
 * defaults to true, so a freshly added action makes the body kinematic unless the value is
 * changed.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Controls whether physics affects the rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Is Kinematic")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-isKinematic.html")]
    public sealed class SetIsKinematic : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.BoolParameter isKinematic = true;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                Rigidbody.isKinematic = isKinematic;
            }
        }
    }
}
