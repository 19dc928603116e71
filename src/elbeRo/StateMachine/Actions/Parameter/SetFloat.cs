using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Parameter
{
	/// <summary>
	/// Initializes a Float parameters.
	/// </summary>
	[AddComponentMenu("Parameter/Parameter: Set Float")]
	public sealed class SetFloat : AbstractParameterAction
	{
		/// <summary>
		/// The reference parameter.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter parameter;

		/// <summary>
		/// The float value.
		/// </summary>
		[SerializeField]
		private FloatParameter value;

		protected override void SetParameter()
		{
			// Takes value's current float through implicit conversion; with everyFrame on it is
			// copied again each update.
			parameter.Value = value;
		}
	}
}
