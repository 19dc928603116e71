/*
 * Writes the rotation held by value into the referenced quaternion parameter when the inherited
 * action calls SetParameter.
 */
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
    [AddComponentMenu("Parameter/Parameter: Set Quaternion")]
    public sealed class SetQuaternion : AbstractParameterAction
    {
        /// <summary>
        /// Only this target is marked as a parameter reference; value carries no Parameter
        /// attribute.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private QuaternionParameter parameter;
        [SerializeField]
        private QuaternionParameter value;

        protected override void SetParameter()
        {
            parameter.Value = value;
        }
    }
}
