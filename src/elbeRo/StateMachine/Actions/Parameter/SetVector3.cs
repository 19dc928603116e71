/*
 * Writes the 3D vector held by value into the referenced Vector3 parameter when the inherited
 * action calls SetParameter.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
    [AddComponentMenu("Parameter/Parameter: Set Vector3")]
    public sealed class SetVector3 : AbstractParameterAction
    {
        /// <summary>
        /// Only this target is marked as a parameter reference; value carries no Parameter
        /// attribute.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private Vector3Parameter parameter;
        [SerializeField]
        private Vector3Parameter value;

        protected override void SetParameter()
        {
            parameter.Value = value;
        }
    }
}
