/*
 * Writes the object held by value into the referenced target parameter when the inherited action
 * calls SetParameter.
 */
using System;

using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
    [AddComponentMenu("Parameter/Parameter: Set Object")]
    public sealed class SetObject : AbstractParameterAction
    {
        /// <summary>
        /// Only this target must be a parameter reference so that the write lands on it; value has
        /// no such restriction.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
        private ObjectParameter parameter;
        [SerializeField]
        private ObjectParameter value;

        protected override void SetParameter()
        {
            parameter.Value = value;
        }
    }
}
