/*
 * Sweeps a 2D box along a direction and stores every collider it meets, as an array of
 * RaycastHit2D, in an instance parameter. The sweep runs on state entry and, with everyFrame set,
 * on each update, replacing the array each time. Origin, size, angle, direction, distance and
 * depth range are all read from parameters when each sweep runs.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: BoxCastAll")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.BoxCastAll.html")]
	public sealed class BoxCastAll : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector2Parameter origin;
		[SerializeField]
		private Vector2Parameter size;
		/// <summary>
		/// Box rotation in degrees, read from a parameter so that other actions can change it
		/// between runs.
		/// </summary>
		[SerializeField]
		private FloatParameter angle;
		[SerializeField]
		private Vector2Parameter direction;
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		/// <summary>
		/// Minimum and maximum depth default to negative and positive infinity, so colliders at
		/// every Z are included.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = Mathf.NegativeInfinity;
		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;
		[SerializeField]
		private bool everyFrame;
		[Tooltip("The result is an array of RaycastHit2D")]
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private InstanceParameter hits;

		#endregion

		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			PerformBoxCast();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				PerformBoxCast();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Perform Box cast all test
		/// </summary>
		private void PerformBoxCast()
		{
			// Physics2D.BoxCastAll returns an empty array when nothing is hit, so a zero length
			// means no hit.
			hits.Value = UnityEngine.Physics2D.BoxCastAll(origin, size, angle, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
		#endregion
	}
}
