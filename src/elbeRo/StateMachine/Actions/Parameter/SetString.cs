/*
 * Writes the text held by value into the referenced string parameter when the inherited action
 * calls SetParameter.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
    [AddComponentMenu("Parameter/Parameter: Set String")]
    public sealed class SetString : AbstractParameterAction
    {
        /// <summary>
        /// Only this target is marked as a parameter reference; value carries no Parameter
        /// attribute.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private StringParameter parameter;
        [SerializeField]
        private StringParameter value;

        protected override void SetParameter()
        {
            parameter.Value = value;
        }
    }
}
