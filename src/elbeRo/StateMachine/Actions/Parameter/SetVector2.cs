/*
 * Writes the 2D vector held by value into the referenced Vector2 parameter when the inherited
 * action calls SetParameter.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
    [AddComponentMenu("Parameter/Parameter: Set Vector2")]
    public sealed class SetVector2 : AbstractParameterAction
    {
        /// <summary>
        /// Only this target is marked as a parameter reference; value carries no Parameter
        /// attribute.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector2Parameter parameter;
        [SerializeField]
        private Vector2Parameter value;

        protected override void SetParameter()
        {
            parameter.Value = value;
        }
    }
}
