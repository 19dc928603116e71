/*
 * Casts a single ray and writes two results: whether it hit something goes into a bool parameter,
 * and the hit details go into an instance parameter. The cast runs on state entry and, with
 * everyFrame set, again on each later update, overwriting both outputs each time. Origin,
 * direction and maximum length are read from their parameters when each cast runs.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Physics
{
	[AddComponentMenu("Physics/Physics: Raycast")]
	[HelpURL("https://docs.unity3d.com/ScriptReference/Physics.Raycast.html")]
	public sealed class Raycast : SerializedAction, IStateMachineAction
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
            // This local shadows the hitInfo field, which is why the field is written through
            // this.hitInfo below. On a miss the struct is left at its default with a null collider
            // and hit becomes false, so check hit before using hitInfo.
            UnityEngine.RaycastHit hitInfo;
            hit.Value = UnityEngine.Physics.Raycast(origin, direction, out hitInfo, maxDistance, layerMask, queryTrigger);
			this.hitInfo.Value = hitInfo;
        }
		#endregion
	}
}
