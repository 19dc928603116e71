/*
 * When the state is entered, writes the chosen collision detection mode to the rigidbody once;
 * later state updates leave it alone, so other code may change it while the state runs.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The Rigidbody's collision detection mode.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Collision Detection Mode")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-collisionDetectionMode.html")]
    public sealed class SetCollisionDetectionMode : AbstractRigidbodyAction
    {
        /// <summary>
        /// Defaults to Continuous, not to the enum's first value.
        /// </summary>
        [SerializeField]
        private CollisionDetectionMode collisionDetectionMode = CollisionDetectionMode.Continuous;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.collisionDetectionMode = collisionDetectionMode;
            }
        }
    }
}
