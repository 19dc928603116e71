using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Parameter
{
	/// <summary>
	/// Initializes a Color parameters.
	/// </summary>
	[AddComponentMenu("Parameter/Parameter: Set Color")]
	public sealed class SetColor : AbstractParameterAction
	{
		/// <summary>
		/// The reference parameter.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private ColorParameter parameter;

		/// <summary>
		/// The color value.
		/// </summary>
		[SerializeField]
		private ColorParameter value;

		protected override void SetParameter()
		{
			// Writes the color the value parameter holds now; later changes to it reach parameter
			// only on the next call.
			parameter.Value = value;
		}
	}
}
