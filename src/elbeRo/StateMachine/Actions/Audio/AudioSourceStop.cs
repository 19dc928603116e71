/*
 * On state entry, stops the AudioObjectSource found by the base class, if there is one.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Source/Stop")]
    public sealed class AudioSourceStop : AbstractAudioObjectSourceAction
    {
        #region Variables

        /// <summary>
        /// Forwarded unchanged to the source's Stop call.
        /// </summary>
        [SerializeField]
        private bool immediately = false;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (this.source)
            {
                this.source.Stop(this.immediately);
            }
        }

        #endregion Public Methods
    }
}
