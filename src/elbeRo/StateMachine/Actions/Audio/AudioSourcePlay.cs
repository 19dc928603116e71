/*
 * On state entry, plays the audio object held in a parameter on the AudioObjectSource found by the
 * base class. Nothing happens when no source was found.
 */
using elbeRo.Audio;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Source/Play")]
    public sealed class AudioSourcePlay : AbstractAudioObjectSourceAction
    {
        #region Variables

        /// <summary>
        /// Restricted to AudioObject in the editor; a value of any other type reaches Play as null
        /// through the as cast.
        /// </summary>
        [Parameter(
            ClassType = typeof(AudioObject))]
        [SerializeField]
        private ObjectParameter audioObject = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (this.source)
            {
                this.source.Play(this.audioObject.Value as AudioObject);
            }
        }

        #endregion Public Methods
    }
}
