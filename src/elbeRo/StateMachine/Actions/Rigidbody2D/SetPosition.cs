/*
 * Places the Rigidbody2D at a world position from a Vector2Parameter on state entry. With
 * everyFrame set, it does so again on each state update, holding the body at that position.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-position.html")]
    /// <summary>
    /// Sets the world position of the Rigidbody.
    /// </summary>
    public sealed class SetPosition : AbstractRigidbody2DAction
    {
        [SerializeField]
        private Vector2Parameter position;

        /// <summary>
        /// When false, the body is placed once and then left to physics.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if(Rigidbody2D)
            {
                Rigidbody2D.position = position;
            }
        }
        
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            // Writing position directly moves the body at once rather than through the next
            // physics step as MovePosition does.
            if(everyFrame && Rigidbody2D)
            {
                Rigidbody2D.position = position;
            }
        }
    }
}
