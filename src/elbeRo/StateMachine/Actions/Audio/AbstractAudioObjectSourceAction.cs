/*
 * On each state entry, finds the first AudioObjectSource on the action's game object or its
 * children, inactive ones included. Subclasses then act on it.
 */
using elbeRo.Audio;
using elbeRo.StateMachine.Actions.GameObject;

namespace elbeRo.StateMachine.Actions.Audio
{
    public abstract class AbstractAudioObjectSourceAction : AbstractGameObjectAction
    {
        #region Variables

        /// <summary>
        /// Not cleared when the game object is missing, so a source found on an earlier entry is
        /// kept.
        /// </summary>
        protected AudioObjectSource source = null;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            if (this.GameObject)
            {
                this.source = this.GameObject.GetComponentInChildren<AudioObjectSource>(true);
            }
        }

        #endregion Public Methods
    }
}
