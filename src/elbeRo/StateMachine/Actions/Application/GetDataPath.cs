/*
 * On each state entry, copies Unity's application data path into the referenced string parameter,
 * so later actions can read it. The value is taken once per entry and is not kept in sync
 * afterwards.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Data Path")]
    public sealed class GetDataPath : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter, because the action stores its result in it.
        /// </summary>
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private StringParameter dataPath;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.dataPath.Value = UnityEngine.Application.dataPath;
        }

        #endregion Public Methods
    }
}
