/*
 * Sweeps a 2D box from an origin along a direction and stores the first hit, a RaycastHit2D, in an
 * instance parameter. The sweep runs on state entry and, with everyFrame set, on each update,
 * replacing the stored result. Origin, size, direction, distance and depth bounds are read from
 * parameters at each run.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: BoxCast")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.BoxCast.html")]
	public sealed class BoxCast : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector2Parameter origin;
		[SerializeField]
		private Vector2Parameter size;
		[SerializeField]
		private Vector2Parameter direction;
		/// <summary>
		/// Rotation of the box in degrees. Unlike the other inputs it is a plain float saved with
		/// the action, not a parameter that other actions can change at runtime.
		/// </summary>
		[SerializeField]
		private float angle;
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		/// <summary>
		/// The depth bounds default to negative and positive infinity, so colliders at any Z
		/// position are considered.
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
		/// Perform Box cast test
		/// </summary>
		private void PerformBoxCast()
		{
			// Physics2D.BoxCast returns a RaycastHit2D whose collider is null on a miss, which is
			// how readers of hitInfo tell a hit from no hit.
			hitInfo.Value = UnityEngine.Physics2D.BoxCast(origin, size, angle, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
		#endregion
	}
}
