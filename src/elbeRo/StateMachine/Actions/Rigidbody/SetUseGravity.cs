/*
 * Enables or disables gravity on the rigidbody once when the state is entered, using a plain
 * serialized bool that defaults to true; a missing or destroyed rigidbody makes entry do nothing
 * more.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Controls whether gravity affects this rigidbody.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Use Gravity")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-sleepThreshold.html")]
    public sealed class SetUseGravity : AbstractRigidbodyAction
    {
        [SerializeField]
        private bool useGravity = true;
        
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.useGravity = useGravity;
            }
        }
    }
}
