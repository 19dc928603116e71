/*
 * Wakes the rigidbody once when the state is entered, so it is simulated again; a missing or
 * destroyed rigidbody makes entry do nothing beyond the base call.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Forces a Rigidbody to wake up.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: WakeUp")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.WakeUp.html")]
    public sealed class WakeUp : AbstractRigidbodyAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.WakeUp();
            }
        }
    }
}
