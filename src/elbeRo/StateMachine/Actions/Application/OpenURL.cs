/*
 * On state entry, asks Unity to open the URL held in a string parameter with the platform's
 * default handler, such as a web browser.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Open URL")]
    public sealed class OpenURL : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Passed where a string is expected, so it goes through the parameter's implicit string
        /// conversion.
        /// </summary>
        [SerializeField]
        private StringParameter url;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            UnityEngine.Application.OpenURL(this.url);
        }

        #endregion Public Methods
    }
}
