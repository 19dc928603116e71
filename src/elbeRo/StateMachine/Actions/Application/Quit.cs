/*
 * Asks Unity to quit the application when the state is entered.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Quit")]
    public sealed class Quit : SerializedAction, IStateMachineAction
    {
        #region Variables

        [SerializeField]
        private StringParameter url;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            // Unity ignores this request while running inside the editor, so the action only takes
            // effect in a built player.
            UnityEngine.Application.Quit();
        }

        #endregion Public Methods
    }
}
