/*
 * Applies a FloatParameter's value as the Rigidbody2D's angular drag once on state entry. The
 * setting persists after the state exits.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody2D-angularDrag.html")]
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Sets Angular Drag")]
    /// <summary>
    /// Sets the physical rotational drag of an object. 
    /// </summary>
    public sealed class SetAngularDrag : AbstractRigidbody2DAction
    {
        [SerializeField]
        private FloatParameter angularDrag;
      
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // Read through the parameter's implicit conversion at entry only, so later
                // parameter changes take effect only when the state is re-entered.
                Rigidbody2D.angularDrag = angularDrag;
            }
        }
    }
}
