/*
 * Records in the collision parameter the Collision reported when something stops touching the
 * target, listening through ColliderEventListener's onCollisionExit only while the state is
 * active.
 */
using UnityEngine;
using elbeRo.Physics;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
	[AddComponentMenu("GameObject/Messages/GameObject: OnCollisionExit")]
	public sealed class OnCollisionExit : AbstractGameObjectAction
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
				ColliderEventListener.Get(GameObject).onCollisionExit += HandleCollisionEvent;
			}
		}

		public override void OnStateExit()
		{
			if(GameObject) {
				// The same method is removed here as was added on entry.
				ColliderEventListener.Get(GameObject).onCollisionExit -= HandleCollisionEvent;
			}
			base.OnStateExit();
		}

		#endregion Public Methods

		#region Private Methods

		private void HandleCollisionEvent(Collision collision)
		{
			// Each exit event overwrites the stored value, so after several exits in one frame
			// only the last one remains.
			this.collision.Value = collision;
		}

		#endregion Private Methods
	}
}
