/*
 * Empty abstract base shared by the audio actions, adding only a protected constructor.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Audio
{
    public abstract class AbstractAudioAction : SerializedAction, IStateMachineAction
    {
        #region Constructors

        protected AbstractAudioAction()
        { }

        #endregion Constructors
    }
}
