/*
 * On state entry, plays the chosen audio object through AudioManager and stores the returned value
 * in the result parameter. Playback starts either at once or after a delay. An optional target
 * game object supplies a transform to the play call.
 */
using elbeRo.Audio;
using elbeRo.General;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Audio: Play")]
    public sealed class PlayAudio : AbstractAudioAction
    {
        #region Variables

        [Parameter(
            ClassType = typeof(AudioObject))]
        [SerializeField]
        private ObjectParameter audio = null;

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference,
            Optional = ParameterAttribute.OptionalType.Optional)]
        private GameObjectParameter target = null;

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference,
            Optional = ParameterAttribute.OptionalType.Optional)]
        private ObjectParameter result = null;

        #endregion Variables

        /// <summary>
        /// Zero or less plays at once; a positive value, for example 1.5, defers the play call
        /// through a coroutine helper by that many seconds.
        /// </summary>
        [SerializeField]
        private FloatParameter delay = 0f;

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // The audio check happens at entry, so an empty audio parameter schedules nothing even
            // if it is filled during the delay.
            if (this.audio.Value)
            {
                if (delay.Value > 0f)
                {
                    elbeRo.General.Coroutine.WaitForSeconds(this.delay, () =>
                    {
                        // The callback reads audio and target when it fires, not when it is
                        // scheduled, so changes to those parameters during the delay affect what
                        // plays and where.
                        this.result.Value =
                            AudioManager.Play(this.audio.Value as AudioObject,
                            !this.target.Value ?
                                null : this.target.Value.transform);
                    });
                }
                else
                {
                    // A missing or destroyed target passes null instead of a transform.
                    this.result.Value =
                        AudioManager.Play(this.audio.Value as AudioObject,
                        !this.target.Value ?
                            null : this.target.Value.transform);
                }
            }
        }

        #endregion Public Methods
    }
}
