/*
 * On each state entry, copies Unity's current target frame rate into the referenced int parameter.
 * The value is copied as is, including the negative value Unity uses for the platform default.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Target FrameRate")]
    public sealed class GetTargetFrameRate : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter that receives the frame rate.
        /// </summary>
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private IntParameter targetFrameRate;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.targetFrameRate.Value = UnityEngine.Application.targetFrameRate;
        }

        #endregion Public Methods
    }
}
