/*
 * On state entry, turns the Rigidbody2D's Z-axis rotation freeze on or off from a BoolParameter.
 * The setting outlasts the state.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Set Freeze Rotation")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-freezeRotation.html")]
    /// <summary>
    /// Freeze Z-axis rotation of a Rigidbody2D. 
    /// </summary>
    public sealed class SetFreezeRotation : AbstractRigidbody2DAction
    {
        [SerializeField]
        private BoolParameter freezeRotation = true;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // With the default of true, rotation is frozen unless the parameter has been
                // changed.
                Rigidbody2D.freezeRotation = freezeRotation;
            }
        }
    }
}
