/*
 * On state entry, sets Unity's target frame rate from an int parameter. The change lasts until
 * something else sets it again.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Set Target FrameRate")]
    public sealed class SetTargetFrameRate : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Defaults to 60 through the parameter's conversion from an int literal, and is converted
        /// back to int on assignment.
        /// </summary>
        [SerializeField]
        private IntParameter targetFrameRate = 60;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Application.targetFrameRate = this.targetFrameRate;
        }

        #endregion Public Methods
    }
}
