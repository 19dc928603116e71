/*
 * While its state is active, records the latest Collision reported for the target in the collision
 * parameter: it subscribes to ColliderEventListener's onCollisionEnter on entry and unsubscribes
 * on exit.
 */
using UnityEngine;
using elbeRo.Physics;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
	[AddComponentMenu("GameObject/Messages/GameObject: OnCollisionEnter")]
	public sealed class OnCollisionEnter : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField]

		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is of type Collision")]
		private InstanceParameter collision;


		#endregion Variables

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			// Clearing on entry means a Collision stored during an earlier visit to the state is
			// not mistaken for a new one.
			collision.Value = null;
			if(GameObject) {
				ColliderEventListener.Get(GameObject).onCollisionEnter += HandleCollisionEvent;
			}
		}

		public override void OnStateExit()
		{
			if(GameObject) {
				ColliderEventListener.Get(GameObject).onCollisionEnter -= HandleCollisionEvent;
			}
			base.OnStateExit();
		}

		#endregion Public Methods

		#region Private Methods

		private void HandleCollisionEvent(Collision collision)
		{
			this.collision.Value = collision;
		}

		#endregion Private Methods
	}
}
