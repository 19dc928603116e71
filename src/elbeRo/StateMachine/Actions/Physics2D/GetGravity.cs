/*
 * Reads the global 2D physics gravity into a referenced Vector2 parameter once, on state entry.
 * Later changes to gravity are not picked up until the state is entered again.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: Get Gravity")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D-gravity.html")]
	public sealed class GetGravity : SerializedAction, IStateMachineAction
	{
		#region Variables

		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private Vector2Parameter gravity;

		#endregion

		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			gravity.Value = UnityEngine.Physics2D.gravity;
		}

		#endregion
	}
}
