/*
 * On each state entry, copies the application version from Unity's player settings into the
 * referenced string parameter, for other actions to read. It is read once per entry.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Version")]
    public sealed class GetVersion : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter that receives the version.
        /// </summary>
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        [SerializeField]
        private StringParameter version;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.version.Value = UnityEngine.Application.version;
        }

        #endregion Public Methods
    }
}
