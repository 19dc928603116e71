/*
 * On state entry, resumes the AudioObjectSource found by the base class, and does nothing when
 * none was found.
 */
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Source/Continue")]
    public sealed class AudioSourceContinue : AbstractAudioObjectSourceAction
    {
        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (this.source)
            {
                this.source.Continue();
            }
        }

        #endregion Public Methods
    }
}
