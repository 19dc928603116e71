/*
 * On state entry, pauses the component held in a referenced object parameter, provided it is an
 * AudioObjectComponent.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Audio: Pause")]
    public sealed class PauseAudio : AbstractAudioAction
    {
        #region Variables

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private ObjectParameter audio;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The first test skips missing or destroyed objects and the type test skips other
            // types, so the cast inside the block cannot yield null.
            if (this.audio.Value && this.audio.Value is elbeRo.Audio.AudioObjectComponent)
            {
                (this.audio.Value as elbeRo.Audio.AudioObjectComponent).Pause();
            }
        }

        #endregion Public Methods
    }
}
