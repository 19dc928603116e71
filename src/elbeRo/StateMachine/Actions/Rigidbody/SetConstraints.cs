using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Controls which degrees of freedom are allowed for the simulation of this Rigidbody
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Constraints")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-constraints.html")]
    public sealed class SetConstraints : AbstractRigidbodyAction
    {
        /// <summary>
        /// Flags combine, e.g. FreezePositionY plus FreezeRotation locks height and all rotation.
        /// Writing replaces every earlier flag.
        /// </summary>
        [SerializeField]
        private RigidbodyConstraints constraints;

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody)
            {
                Rigidbody.constraints = constraints;
            }
        }
    }
}
