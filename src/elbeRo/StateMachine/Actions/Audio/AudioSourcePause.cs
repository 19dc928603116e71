/*
 * On state entry, pauses the AudioObjectSource found by the base class, and does nothing when none
 * was found.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Source/Pause")]
    public sealed class AudioSourcePause : AbstractAudioObjectSourceAction
    {
        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (this.source)
            {
                this.source.Pause();
            }
        }

        #endregion Public Methods
    }
}
