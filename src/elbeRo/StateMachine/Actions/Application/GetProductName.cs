/*
 * On each state entry, copies the product name from Unity's player settings into the referenced
 * string parameter, for other actions to read. It is read once per entry, not tracked afterwards.
 */
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace elbeRo.StateMachine.Actions.Application
{
    [AddComponentMenu("Application/Application: Get Product Name")]
    public sealed class GetProductName : SerializedAction, IStateMachineAction
    {
        #region Variables

        /// <summary>
        /// Must reference a parameter that receives the name.
        /// </summary>
        [SerializeField]
        [Parameter(
            AllowedType = ParameterAttribute.Type.ParameterReference)]
        private StringParameter productName;

        #endregion Variables

        #region Public Methods

        public override void OnStateEnter()
        {
            base.OnStateEnter();

            this.productName.Value = UnityEngine.Application.productName;
        }

        #endregion Public Methods
    }
}
