using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Parameter
{
	/// <summary>
	/// Initializes a Integer parameters.
	/// </summary>
	[AddComponentMenu("Parameter/Parameter: Set Int")]
	public sealed class SetInt : AbstractParameterAction
	{
		/// <summary>
		/// The reference parameter.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private IntParameter parameter;

		/// <summary>
		/// The int value.
		/// </summary>
		[SerializeField]
		private IntParameter value;

		protected override void SetParameter()
		{
			// Writes value's current integer through implicit conversion; the two parameters stay
			// independent afterwards.
			parameter.Value = value;
		}
	}
}
