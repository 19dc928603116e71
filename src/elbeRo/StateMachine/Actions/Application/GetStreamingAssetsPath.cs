/*
 * On each state entry, copies Unity's streaming assets path into the referenced string parameter,
 * so later actions can build file paths from it. The value is read once per entry and not
 * refreshed.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Streaming Assets Path")]
    public sealed class GetStreamingAssetsPath : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter, since the action writes its result into it.
        /// </summary>
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private StringParameter streamingAssetsPath;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.streamingAssetsPath.Value = UnityEngine.Application.streamingAssetsPath;
        }

        #endregion Public Methods
    }
}
