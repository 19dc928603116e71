/*
 * Sweeps a 2D circle along a direction and stores every collider it meets, as an array of
 * RaycastHit2D, in an instance parameter. The sweep runs once on state entry and again on each
 * update when everyFrame is set, and each run replaces the stored array. Radius, origin,
 * direction, distance and depth range are read from parameters each time.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: CircleCastAll")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.CircleCastAll.html")]
	public sealed class CircleCastAll : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector2Parameter origin;
		[SerializeField]
		private FloatParameter radius;
		[SerializeField]
		private Vector2Parameter direction;
		/// <summary>
		/// Defaults to infinity, so the sweep has no length limit.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		/// <summary>
		/// Depth bounds default to negative and positive infinity, so colliders at all Z positions
		/// are included.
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
			PerformCircleCast();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				PerformCircleCast();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Perform Circle cast all test
		/// </summary>
		private void PerformCircleCast()
		{
			// Physics2D.CircleCastAll returns an empty array on a miss, so a zero length means
			// nothing was hit.
			hits.Value = UnityEngine.Physics2D.CircleCastAll(origin, radius, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
		#endregion
	}
}
