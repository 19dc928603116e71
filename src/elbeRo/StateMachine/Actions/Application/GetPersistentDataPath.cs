/*
 * On each state entry, copies Unity's persistent data path into the referenced string parameter.
 * This is the writable per-user location Unity provides, and it is read once per entry and not
 * refreshed afterwards.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Persistent Data Path")]
    public sealed class GetPersistentDataPath : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter that receives the path.
        /// </summary>
        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private StringParameter persistentDataPath;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.persistentDataPath.Value = UnityEngine.Application.persistentDataPath;
        }

        #endregion Public Methods
    }
}
