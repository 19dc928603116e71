/*
 * On state entry, asks AudioManager to cross-fade music to the chosen audio object and stores
 * whatever the call returns in the result parameter. If no audio object is set, nothing is called
 * and result keeps its previous value.
 */
using elbeRo.Audio;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Audio: Play")]
    public sealed class CrossFadeMusic : AbstractAudioAction
    {
        #region Variables

        /// <summary>
        /// Restricted to AudioObject; a value of another type reaches the cross-fade call as null
        /// through the as cast.
        /// </summary>
        [SerializeField]
        [Parameter(
            ClassType = typeof(AudioObject))]
        private ObjectParameter audio;

        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference,
            Optional = ParameterAttribute.OptionalType.Optional)]
        private GameObjectParameter target;

        /// <summary>
        /// Receives the return value of the cross-fade call.
        /// </summary>
        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference,
            Optional = ParameterAttribute.OptionalType.Optional)]
        private ObjectParameter result;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (this.audio.Value)
            {
                this.result.Value = AudioManager.CrossFadeMusic(this.audio.Value as AudioObject);
            }
        }

        #endregion Public Methods
    }
}
