/*
 * Resumes or pauses an audio component according to a bool parameter. This happens first on state
 * entry, then on each state update when everyFrame is set, so later changes to the parameter keep
 * taking effect. A value that is not an AudioObjectComponent makes both steps do nothing.
 */
using elbeRo.Audio;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Audio: Enable")]
    public sealed class EnableAudio : AbstractAudioAction
    {
        #region Variables

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private ObjectParameter audio = null;

        /// <summary>
        /// Cached on entry by casting the parameter's value, and reused by updates. An object
        /// assigned to the parameter afterwards is only picked up when the state is entered again.
        /// </summary>
        private AudioObjectComponent audioComponent = null;

        [SerializeField]
        private BoolParameter enable = true;

        /// <summary>
        /// When false, only the entry call applies the bool.
        /// </summary>
        [SerializeField]
        private bool everyFrame = true;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.audioComponent = this.audio.Value as AudioObjectComponent;

            if (this.audioComponent)
            {
                if (this.enable.Value)
                {
                    this.audioComponent.Continue();
                }
                else
                {
                    this.audioComponent.Pause();
                }
            }
        }

        public override void OnStateUpdated()
        {
            if (this.everyFrame && this.audioComponent)
            {
                if (this.enable.Value)
                {
                    this.audioComponent.Continue();
                }
                else
                {
                    this.audioComponent.Pause();
                }
            }
        }

        #endregion Public Methods
    }
}
