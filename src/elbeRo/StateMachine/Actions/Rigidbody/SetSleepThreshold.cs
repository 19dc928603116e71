/*
 * Writes a float parameter into the rigidbody's sleep threshold once per state entry; a body whose
 * energy falls under it may be put to sleep by the physics engine, and a missing rigidbody skips
 * the write.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Rigidbody
{
    /// <summary>
    /// The mass-normalized energy threshold, below which objects start going to sleep.
    /// </summary>
    [AddComponentMenu("Rigidbody/Rigidbody: Set Sleep Threshold")]
    [HelpURL("https://docs.unity3d.com/ScriptReference/Rigidbody-sleepThreshold.html")]
    public sealed class SetSleepThreshold : AbstractRigidbodyAction
    {
        [SerializeField]
        private Parameters.FloatParameter sleepThreshold;

        public override void OnStateEnter()
        {
            base.OnStateEnter();
            
            if (Rigidbody)
            {
                Rigidbody.sleepThreshold = sleepThreshold;
            }
        }
    }
}
