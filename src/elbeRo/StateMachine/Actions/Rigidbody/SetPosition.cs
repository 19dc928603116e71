/*
 * Moves the rigidbody to a configured position when the state is entered and, with everyFrame set,
 * writes the same position again on every state update, so the body is held there.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The position of the rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-position.html")]
    public sealed class SetPosition : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter position;
        
        /// <summary>
        /// When false, the position is written only at entry and the body moves freely afterwards.
        /// </summary>
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.position = position;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame && Rigidbody)
            {
                Rigidbody.position = position;
            }
        }
    }
}
