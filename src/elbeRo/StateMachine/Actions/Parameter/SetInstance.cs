using UnityEngine;

namespace elbeRo.StateMachine.Actions.Parameter
{
	using StateMachine.Parameters;

	/// <summary>
	/// Initializes a Instance parameters.
	/// </summary>
	[AddComponentMenu("Parameter/Parameter: Set Instance")]
	public sealed class SetInstance : AbstractParameterAction
	{
		/// <summary>
		/// The reference parameter.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private InstanceParameter parameter;

		/// <summary>
		/// The instance value.
		/// </summary>
		[SerializeField]
		private InstanceParameter value;

		protected override void SetParameter()
		{
			// Assigns the object held by value, so both parameters then refer to the same instance
			// when it is a reference type.
			parameter.Value = value.Value;
		}
	}
}
