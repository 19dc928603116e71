/*
 * Keeps the collision parameter set to the latest Collision the target reports as ongoing contact,
 * listening to ColliderEventListener's onCollisionStay only while the state is active.
 */
using UnityEngine;
using elbeRo.Physics;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
	[AddComponentMenu("GameObject/Messages/GameObject: OnCollisionStay")]
	public sealed class OnCollisionStay : AbstractGameObjectAction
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
			if(GameObject) {
				ColliderEventListener.Get(GameObject).onCollisionStay += HandleCollisionEvent;
			}
		}

		public override void OnStateExit()
		{
			if(GameObject) {
				ColliderEventListener.Get(GameObject).onCollisionStay -= HandleCollisionEvent;
			}
			base.OnStateExit();
		}

		#endregion Public Methods

		#region Private Methods

		private void HandleCollisionEvent(Collision collision)
		{
			// Stay events can arrive on every physics step of a contact, so the value is
			// overwritten repeatedly and holds the most recent one.
			this.collision.Value = collision;
		}

		#endregion Private Methods
	}
}
