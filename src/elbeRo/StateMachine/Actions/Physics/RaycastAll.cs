/*
 * Casts a ray through the scene and stores every hit along it, as an array of RaycastHit, in an
 * instance parameter. The cast runs once on state entry and again on each update when everyFrame
 * is set, each time replacing the stored array. Origin, direction and length come from parameters
 * read at cast time.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics
{
	[AddComponentMenu("Physics/Physics: RaycastAll")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics.RaycastAll.html")]
	public sealed class RaycastAll : SerializedAction, IStateMachineAction
	{
		#region Variables

		[SerializeField]
		private Vector3Parameter origin;
		[SerializeField]
		private Vector3Parameter direction;
		[SerializeField]
		private FloatParameter maxDistance = Mathf.Infinity;
		[SerializeField]
		private LayerMask layerMask = -1;
		[SerializeField]
		private QueryTriggerInteraction queryTrigger;
		[SerializeField]
		private bool everyFrame;
		[Tooltip("The result is an array of RaycastHit")]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private InstanceParameter hits;

		#endregion

		#region SerializedAction

		/// <summary>
		/// Called when entering the new state.
		/// </summary>
		public override void OnStateEnter()
		{
			base.OnStateEnter();
			PerformRayCast();
		}
		/// <summary>
		/// Called on each update if the state is active.
		/// </summary>
		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if (everyFrame)
			{
				PerformRayCast();
			}
		}

		#endregion

		#region Logic

		/// <summary>
		/// Perform Ray cast out
		/// </summary>
		private void PerformRayCast()
		{
			// Physics.RaycastAll returns hits in no guaranteed order and an empty array when
			// nothing is hit; sort by distance if the nearest hit matters.
			this.hits.Value = UnityEngine.Physics.RaycastAll(origin, direction, maxDistance, layerMask, queryTrigger);
		}
		#endregion
	}
}
