using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Collision Detection Mode")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-collisionDetectionMode.html")]
    /// <summary>
    /// The legacy Rigidbody2D.collisionDetectionMode determines the precision of collision detection for this rigidbody when colliders set to "Is Trigger" are being used to detect collisions.
    /// </summary>
    public sealed class SetCollisionDetectionMode : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Defaults to Continuous, which keeps fast bodies from passing through thin colliders at
        /// extra cost per step. Discrete is the cheaper mode.
        /// </summary>
        [SerializeField]
        private CollisionDetectionMode2D collisionDetectionMode = CollisionDetectionMode2D.Continuous;
      
        /// <summary>
        /// The mode stays in place after the state exits.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                Rigidbody2D.collisionDetectionMode = collisionDetectionMode;
            }
        }
    }
}
