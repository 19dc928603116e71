/*
 * Sweeps a sphere from an origin along a direction and reports the first collider it meets. A bool
 * parameter records whether anything was hit, and an instance parameter holds the RaycastHit. The
 * sweep runs on state entry and, when everyFrame is set, on each update, overwriting both outputs.
 * All shape and path inputs are read from parameters at the time of each sweep.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics
{
	[AddComponentMenu("Physics/Physics: SphereCast")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics.SphereCast.html")]
	public sealed class SphereCast : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector3Parameter origin;
		[SerializeField]
		private FloatParameter radius;
		[SerializeField]
		private Vector3Parameter direction;
		/// <summary>
		/// Infinity by default, so the sweep is unbounded unless a distance is given.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		[SerializeField]
		private QueryTriggerInteraction queryTrigger;
		[SerializeField]
		private bool everyFrame;
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		private BoolParameter hit;
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private InstanceParameter hitInfo;

		#endregion

		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			PerformSphereCast();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				PerformSphereCast();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Perform Sphere cast test
		/// </summary>
		private void PerformSphereCast()
		{
			// This local shadows the field of the same name, hence this.hitInfo below. On a miss
			// the struct stays at its default and hit is false. Physics.SphereCast does not report
			// colliders the sphere already overlaps at origin.
			RaycastHit hitInfo;
			hit.Value = UnityEngine.Physics.SphereCast(origin, radius, direction, out hitInfo, maxDistance, layerMask, queryTrigger);
			this.hitInfo.Value = hitInfo;
		}
		#endregion
	}
}
