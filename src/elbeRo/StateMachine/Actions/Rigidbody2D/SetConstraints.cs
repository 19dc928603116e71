using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Constraints")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-constraints.html")]
    /// <summary>
    /// Controls which degrees of freedom are allowed for the simulation of this Rigidbody2D.
    /// </summary>
    public sealed class SetConstraints : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Flags combine; for example, FreezePositionX | FreezeRotation locks horizontal motion and
        /// spin. None frees every axis.
        /// </summary>
        [SerializeField]
        private RigidbodyConstraints2D constraints;

        /// <summary>
        /// Replaces the whole mask rather than adding flags.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                Rigidbody2D.constraints = constraints;
            }
        }
    }
}
