/*
 * Casts a 3D ray, built from two Vector3 parameters, against 2D colliders and stores the first
 * intersection as a RaycastHit2D in an instance parameter. The cast runs on state entry and, with
 * everyFrame set, on each update, overwriting the result every time. Ray inputs, distance and
 * layer mask are read when each cast runs.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: GetRayIntersection")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.GetRayIntersection.html")]
	public sealed class GetRayIntersection : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector3Parameter rayOrigin;
		[SerializeField]
		private Vector3Parameter rayDirection;
		/// <summary>
		/// Defaults to infinity, so the ray has no length limit.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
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
		/// Perform Collider2D Get RayIntersetion
		/// </summary>
		private void PerformCast()
		{
			// The Ray constructor normalizes the direction, so the length of rayDirection does not
			// change how far the ray reaches; only maxDistance does. A miss leaves the result's
			// collider null.
			result.Value = UnityEngine.Physics2D.GetRayIntersection(new Ray(rayOrigin.Value, rayDirection.Value), maxDistance, layerMask);
        }
		#endregion
	}
}
