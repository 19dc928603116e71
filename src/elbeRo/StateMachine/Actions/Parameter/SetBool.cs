using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Parameter
{
	/// <summary>
	/// Initializes a bool parameters.
	/// </summary>
	[AddComponentMenu("Parameter/Parameter: Set Bool")]
	public sealed class SetBool : AbstractParameterAction
	{
		/// <summary>
		/// The reference parameter.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private BoolParameter parameter;

		/// <summary>
		/// The bool value.
		/// </summary>
		[SerializeField]
		private BoolParameter value;

		protected override void SetParameter()
		{
			// The value parameter is converted to bool implicitly, so the value it holds now is
			// written, not a link to it.
			parameter.Value = value;
		}
	}
}
