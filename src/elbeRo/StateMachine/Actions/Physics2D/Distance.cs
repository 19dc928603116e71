using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	/// <summary>
	/// Action that measures the 2D separation between the Collider2D found on each of two game
	/// objects.
	/// </summary>
	[AddComponentMenu("Physics2D/Physics2D: Distance")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.Distance.html")]
	public sealed class Distance : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private GameObjectParameter colliderA;
		[SerializeField]
		private GameObjectParameter colliderB;
		[SerializeField]
		private bool everyFrame;
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private InstanceParameter result;

		#endregion
		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			PerformCast();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				PerformCast();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Perform Distance calcul.
		/// </summary>
		private void PerformCast()
		{
			// Only the first Collider2D on each object is used. The stored ColliderDistance2D has
			// a negative distance when the colliders overlap.
			result.Value = UnityEngine.Physics2D.Distance(colliderA.Value.GetComponent<Collider2D>(), colliderB.Value.GetComponent<Collider2D>());
		}
		#endregion
	}
}
