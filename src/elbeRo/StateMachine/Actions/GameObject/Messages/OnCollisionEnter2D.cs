/*
 * While its state is active, stores in the collision parameter each Collision2D the target reports
 * on entering a collision, received through Collider2DEventListener.
 */
using UnityEngine;
using elbeRo.Physics;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
	[AddComponentMenu("GameObject/Messages/GameObject: OnCollisionEnter2D")]
	public sealed class OnCollisionEnter2D : AbstractGameObjectAction
	{
		#region Variables

		[SerializeField]

		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[Tooltip("The result is of type Collision2D")]
		private InstanceParameter collision;

		#endregion Variables

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				// The handler is added on entry and removed on exit, so collisions are recorded
				// only while the state runs, and each new one overwrites the last.
				Collider2DEventListener.Get(GameObject).onCollisionEnter += HandleCollision2DEvent;
			}
		}

		public override void OnStateExit()
		{
			if(GameObject) {
				Collider2DEventListener.Get(GameObject).onCollisionEnter -= HandleCollision2DEvent;
			}
			base.OnStateExit();
		}

		#endregion Public Methods

		#region Private Methods

		private void HandleCollision2DEvent(Collision2D collision)
		{
			this.collision.Value = collision;
		}

		#endregion Private Methods
	}
}
