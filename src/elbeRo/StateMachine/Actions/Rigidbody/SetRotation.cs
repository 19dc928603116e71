/*
 * Sets the rigidbody's rotation from a quaternion parameter on state entry and, if everyFrame is
 * on, repeats the write on each state update, pinning the orientation while the state is active.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The rotation of the rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-rotation.html")]
    public sealed class SetRotation : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.QuaternionParameter rotation;
        
        /// <summary>
        /// Off by default, leaving only the single write made at entry.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.rotation = rotation;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if (everyFrame && Rigidbody)
            {
                Rigidbody.rotation = rotation;
            }
        }
    }
}
