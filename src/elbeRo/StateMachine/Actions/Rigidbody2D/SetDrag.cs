/*
 * Writes a FloatParameter's value into the Rigidbody2D's linear drag once on state entry, and the
 * value stays set after the state ends.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    /// <summary>
    /// Sets the physical friction of an object. 
    /// </summary>
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Drag")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-drag.html")]
    public sealed class SetDrag : AbstractRigidbody2DAction
    {
        /// <summary>
        /// Defaults to 1 through the implicit float conversion. Higher values slow linear motion
        /// faster.
        /// </summary>
        [SerializeField]
        private FloatParameter drag = 1f;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                Rigidbody2D.drag = drag;
            }
        }
    }
}
