/*
 * Sets the Rigidbody2D's rotation angle in degrees from a FloatParameter on entry. It repeats this
 * on every state update while everyFrame is enabled.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Position")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-rotation.html")]
    /// <summary>
    /// Rotation angle of the Rigidbody in degrees.
    /// </summary>
    public sealed class SetRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        private FloatParameter rotation;

        /// <summary>
        /// With this on, each update resets the body to the parameter's angle, replacing any
        /// rotation physics produced since the last update.
        /// </summary>
        [SerializeField]
        private bool everyFrame;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if(Rigidbody2D)
            {
                Rigidbody2D.rotation = rotation;
            }
        }
        
        public override void OnStateUpdated()
        {
            base.OnStateUpdated();

            if(everyFrame && Rigidbody2D)
            {
                // A value of 90 turns the body a quarter turn counter-clockwise from zero.
                Rigidbody2D.rotation = rotation;
            }
        }
    }
}
