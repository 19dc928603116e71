/*
 * On each state entry, copies Unity's application identifier into the referenced string parameter,
 * where other actions can read it. The value is read once per entry, not tracked afterwards.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Identifier")]
    public sealed class GetIdentifier : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter, because the action writes its result there.
        /// </summary>
        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private StringParameter indentifier;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.indentifier.Value = UnityEngine.Application.identifier;
        }

        #endregion Public Methods
    }
}
