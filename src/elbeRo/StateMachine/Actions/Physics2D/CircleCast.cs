/*
 * Sweeps a 2D circle from an origin along a direction and stores the first hit, a RaycastHit2D, in
 * an instance parameter. The sweep runs on state entry and, with everyFrame set, on every update,
 * overwriting the stored hit each time. Radius, path, distance and depth range are read from
 * parameters at each run.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: CircleCast")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.CircleCast.html")]
	public sealed class CircleCast : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector2Parameter origin;
		/// <summary>
		/// Radius of the swept circle, which starts centred on origin.
		/// </summary>
		[SerializeField]
		private FloatParameter radius;
		[SerializeField]
		private Vector2Parameter direction;
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		/// <summary>
		/// Depth bounds default to negative and positive infinity, so colliders at any Z are
		/// considered.
		/// </summary>
		[SerializeField]
		private FloatParameter minDepth = Mathf.NegativeInfinity;
		[SerializeField]
		private FloatParameter maxDepth = Mathf.Infinity;
		[SerializeField]
		private bool everyFrame;
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private InstanceParameter hitInfo;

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
		/// Perform cirle cast test
		/// </summary>
		private void PerformBoxCast()
		{
			// PerformBoxCast runs the circle cast. On a miss the returned RaycastHit2D has a null
			// collider, which readers of hitInfo must test.
			hitInfo.Value = UnityEngine.Physics2D.CircleCast(origin, radius, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
		#endregion
	}
}
