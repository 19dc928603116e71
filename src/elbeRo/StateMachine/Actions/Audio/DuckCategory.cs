/*
 * On state entry, asks the AudioManager instance to duck the named category along the given curve.
 * It does nothing when no instance exists.
 */
using elbeRo.Audio;
using elbeRo.Singleton;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    [AddComponentMenu("Audio/Audio: Duck Category")]
    public sealed class DuckCategory : AbstractAudioAction
    {
        #region Variables

        /// <summary>
        /// A plain string rather than a parameter, so the category is fixed per action instance.
        /// </summary>
        [SerializeField]
        private string category = null;

        /// <summary>
        /// Handed unchanged to the manager along with the category name.
        /// </summary>
        [SerializeField]
        private AnimationCurve duckingCurve;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (AudioManager.Instance)
            {
                AudioManager.Instance.DuckCategory(this.category, this.duckingCurve);
            }
        }

        #endregion Public Methods
    }
}
