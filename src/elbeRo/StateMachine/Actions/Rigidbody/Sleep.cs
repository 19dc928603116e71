using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// Forces a rigidbody to sleep at least one frame.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Sleep")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.Sleep.html")]
    public sealed class Sleep : AbstractRigidbodyAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                // A later force, collision or velocity change wakes it again, so the sleep may
                // last only one step.
                Rigidbody.Sleep();
            }
        }
    }
}
