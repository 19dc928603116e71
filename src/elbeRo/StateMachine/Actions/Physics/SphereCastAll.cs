/*
 * Sweeps a sphere along a direction and stores every hit, as an array of RaycastHit, in an
 * instance parameter. The sweep runs once on state entry and again on each update if everyFrame is
 * set, and each run replaces the stored array. Origin, radius, direction and length are read from
 * parameters when each sweep runs.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics
{
	[AddComponentMenu("Physics/Physics: SphereCastAll")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics.SphereCastAll.html")]
	public sealed class SphereCastAll : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector3Parameter origin;
		[SerializeField]
		private FloatParameter radius;
		[SerializeField]
		private Vector3Parameter direction;
		/// <summary>
		/// Defaults to infinity, so the sweep has no length limit.
		/// </summary>
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		[SerializeField]
		private QueryTriggerInteraction queryTrigger;
		[SerializeField]
		private bool everyFrame;
		[Tooltip("The result is an array of RaycastHits")]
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
		/// Perform Shere cast all test
		/// </summary>
		private void PerformSphereCast()
		{
			// The array is empty when nothing is hit, and its order is not guaranteed, so sort by
			// distance if the first contact is needed.
			hits.Value = UnityEngine.Physics.SphereCastAll(origin, radius, direction, maxDistance, layerMask, queryTrigger);
		}
		#endregion
	}
}
