/*
 * Finds every collider that touches a sphere and stores the resulting array in a referenced
 * instance parameter. The query runs once when the state is entered. If everyFrame is set, it runs
 * again on every update while the state stays active, and each run replaces the stored array.
 * Origin and radius are read from their parameters at the moment of each query, so changes other
 * actions make to them show up in the next run.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics
{
	[AddComponentMenu("Physics/Physics: OverlapSphere")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics.OverlapSphere.html")]
	public sealed class OverlapSphere : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector3Parameter origin;
		[SerializeField]
		private FloatParameter radius;
		[SerializeField]
		private LayerMask layerMask = -1;
		[SerializeField]
		private QueryTriggerInteraction queryTrigger;
		[SerializeField]
		private bool everyFrame;
		[Tooltip("The result is an array of collider.")]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, Optional = ParameterAttribute.OptionalType.Optional)]
		[SerializeField]
		private InstanceParameter colliders;

		#endregion

		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			PerformCheckCapsule();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				PerformCheckCapsule();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Perform Overlap sphere check.
		/// </summary>
		private void PerformCheckCapsule()
		{
            // Physics.OverlapSphere returns an empty array, not null, when nothing overlaps, so
            // readers of colliders can check its length without a null test.
            UnityEngine.Collider[] cols = UnityEngine.Physics.OverlapSphere(origin, radius, layerMask, queryTrigger);
            colliders.Value = cols;
        }
		#endregion
	}
}
