/*
 * Sets the rigidbody's velocity from a vector parameter when the state is entered; with everyFrame
 * on, it writes the same velocity on each state update, replacing whatever speed the physics step
 * produced in between.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The velocity vector of the rigidbody. It represents the rate of change of Rigidbody position.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Velocity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-velocity.html")]
    public sealed class SetVelocity : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.Vector3Parameter velocity;

        /// <summary>
        /// Off by default, so the body keeps only the initial velocity and then moves freely.
        /// </summary>
        [SerializeField]
        private bool everyFrame;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.velocity = velocity;
            }
        }

        public override void OnStateUpdated()
        {
            base.OnStateUpdated();
            
            if (everyFrame && Rigidbody)
            {
                Rigidbody.velocity = velocity;
            }
        }
    }
}
