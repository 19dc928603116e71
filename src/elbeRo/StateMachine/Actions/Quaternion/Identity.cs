using System;
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Quaternion
{
	/// <summary>
	/// Returns the identity rotation (Read Only). This quaternion corresponds to "no rotation", the object has the same rotation as the parent.
	/// </summary>
	[AddComponentMenu("Quaternion/Quaternion: Identity")]
	public sealed class Identity : SerializedAction, IStateMachineAction
	{
		/// <summary>
		/// Stores the result.
		/// </summary>
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private QuaternionParameter result;

		/// <summary>
		/// Action has entered the state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			// There is no per-frame update, because the identity rotation never changes.
			this.result.Value = UnityEngine.Quaternion.identity;
		}
	}
}
