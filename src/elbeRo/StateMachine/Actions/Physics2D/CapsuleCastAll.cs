/*
 * Sweeps a 2D capsule along a direction and stores every collider it meets in an instance
 * parameter. The sweep runs on state entry and, with everyFrame set, on each update, replacing the
 * stored array each time. Every shape, path and depth input is read from parameters when the sweep
 * runs, so other actions can change them between frames.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics2D
{
	[AddComponentMenu("Physics2D/Physics2D: CapsuleCastAll")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics2D.CapsuleCastAll.html")]
	public sealed class CapsuleCastAll : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector2Parameter origin;
		/// <summary>
		/// Full width and height of the capsule before rotation.
		/// </summary>
		[SerializeField]
		private Vector2Parameter size;
		[SerializeField]
		private FloatParameter radius;
		/// <summary>
		/// Chooses whether the capsule's rounded ends lie along its vertical or its horizontal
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
		/// Perform Capsule cast all test
		/// </summary>
		private void PerformCast()
		{
			// The field is named hitInfo, but it receives the full array from
			// Physics2D.CapsuleCastAll, which is empty when nothing is hit.
			hitInfo.Value = UnityEngine.Physics2D.CapsuleCastAll(origin, size, capsuleDirection, angle, direction, maxDistance, layerMask, minDepth, maxDepth);
		}
		#endregion
	}
}
