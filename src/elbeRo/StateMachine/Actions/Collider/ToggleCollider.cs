/*
 * Sets a collider's enabled flag from the enable parameter on state enter and, with everyFrame, on
 * every update, so later parameter changes keep being applied.
 */
using UnityEngine;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.Collider
{
	[AddComponentMenu("Collider/Toggle Collider")]
	public sealed class ToggleCollider : AbstractColliderAction
	{
		#region Variables

		[SerializeField] private BoolParameter enable;
		[SerializeField] private bool everyFrame;

		#endregion Variables

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			if(colliderParameter.Value) {
				UnityEngine.Collider collider = colliderParameter.Value as UnityEngine.Collider;
				if(collider != null) {
					collider.enabled = enable.Value;
				}
				else {
					// Only the enter path reports a value that is not a Collider; the update path
					// skips such a value without a message.
					Debug.LogError(colliderParameter.Value + " doesn't have a Collider");
				}
			}
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			if(everyFrame && colliderParameter.Value) {
				UnityEngine.Collider collider = colliderParameter.Value as UnityEngine.Collider;
				if(collider != null) {
					collider.enabled = enable.Value;
				}
			}
		}

		#endregion Public Methods
	}
}
