/*
 * Writes the value of one trigger parameter into the referenced trigger parameter when the
 * inherited action calls SetParameter.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
    [AddComponentMenu("Parameter/Parameter: Set Trigger")]
    public sealed class SetTrigger : AbstractParameterAction
    {
        /// <summary>
        /// Only this target is marked as a parameter reference; value carries no Parameter
        /// attribute.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private TriggerParameter parameter;
        [SerializeField]
        private TriggerParameter value;

        protected override void SetParameter()
        {
            parameter.Value = value;
        }
    }
}
