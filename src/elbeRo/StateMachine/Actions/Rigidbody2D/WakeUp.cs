/*
 * Wakes the Rigidbody2D once on state entry so the physics simulation resumes processing it.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody2D
{
    [AddComponentMenu("Rigidbody2D/Rigidbody2D: WakeUp")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbod.WakeUp.html")]
    /// <summary>
    /// Forces a Rigidbody2D to wake up.
    /// </summary>
    public sealed class WakeUp : AbstractRigidbody2DAction
    {
        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (Rigidbody2D)
            {
                // Skipped when no body is available, and it is not retried later.
                Rigidbody2D.WakeUp();
            }
        }
    }
}
