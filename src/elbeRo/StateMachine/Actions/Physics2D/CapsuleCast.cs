/*
 * Sweeps a 2D capsule from an origin along a direction and stores the first hit, a RaycastHit2D,
 * in an instance parameter. The sweep runs once on state entry and again on each update when
 * everyFrame is set, overwriting the result each time. Shape, rotation, path and depth range are
 * read from parameters at each run.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: CapsuleCast")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.CapsuleCast.html")]
	public sealed class CapsuleCast : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector2Parameter origin;
		/// <summary>
		/// Full width and height of the capsule, measured before rotation.
		/// </summary>
		[SerializeField]
		private Vector2Parameter size;
		[SerializeField]
		private FloatParameter radius;
		/// <summary>
		/// Picks whether the rounded ends of the capsule lie along its vertical or its horizontal
		/// axis.
		/// </summary>
		[SerializeField]
		private CapsuleDirection2D capsuleDirection;
		/// <summary>
		/// Capsule rotation in degrees.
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
		/// The depth bounds default to negative and positive infinity, so colliders at any Z are
		/// included.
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
		/// Perform Capsule cast test
		/// </summary>
		private void PerformCast()
		{
			// The capsule shape is defined by size and capsuleDirection. On a miss the returned
			// RaycastHit2D has a null collider, which is the only signal of no hit here.
			hitInfo.Value = UnityEngine.Physics2D.CapsuleCast(origin, size, capsuleDirection, angle, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
		#endregion
	}
}
