using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: Sleep")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.Sleep.html")]
    /// <summary>
    /// Forces a rigidbody to sleep at least one frame.
    /// </summary>
    public sealed class Sleep: AbstractRigidbody2DAction
    {
        /// <summary>
        /// The body stays asleep until a collision, a force or a WakeUp call wakes it.
        /// </summary>
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                Rigidbody2D.Sleep();
            }
        }
    }
}
