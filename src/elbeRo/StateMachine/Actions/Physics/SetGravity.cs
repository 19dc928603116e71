/*
 * Sets the global 3D physics gravity from a Vector3 parameter once, when the state is entered. The
 * value applies to the whole 3D physics scene and is not restored when the state exits.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics
{
	[AddComponentMenu("Physics/Physics: Set Gravity")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics-gravity.html")]
	public sealed class SetGravity : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector3Parameter gravity;

		#endregion

		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			UnityEngine.Physics.gravity = gravity;
		}

		#endregion
	}
}
