/*
 * On state entry, sets the mute state of a named audio category through AudioManager.
 */
using elbeRo.Audio;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Audio: Mute Category")]
    public sealed class MuteCategory : AbstractAudioAction
    {
        #region Variables

        [SerializeField]
        private string category = null;

        /// <summary>
        /// Forwarded with the category name to AudioManager.Mute, which applies it.
        /// </summary>
        [SerializeField]
        private bool mute;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            AudioManager.Mute(this.category, this.mute);
        }

        #endregion Public Methods
    }
}
