/*
 * While its state is active, stores in otherCollider the collider that enters a trigger on the
 * target, received through ColliderEventListener's onTriggerEnter.
 */
using UnityEngine;
using elbeRo.Physics;
using elbeRo.StateMachine.Parameters;

namespace elbeRo.StateMachine.Actions.GameObject.Messages
{
	[AddComponentMenu("GameObject/Messages/GameObject: OnTriggerEnter")]
	public sealed class OnTriggerEnter : AbstractGameObjectAction
	{
		#region Variables

        /// <summary>
        /// Declared with ClassType Collider, which matches the Collider that HandleTriggerEvent
        /// writes into it.
        /// </summary>
        [SerializeField, Parameter(AllowedType = ParameterAttribute.Type.ParameterReference, ClassType = typeof(UnityEngine.Collider))] private ObjectParameter otherCollider;

		#endregion Variables

		#region Public Methods

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			if(GameObject) {
				ColliderEventListener.Get(GameObject).onTriggerEnter += HandleTriggerEvent;
			}
		}

		public override void OnStateExit()
		{
			if(GameObject) {
				ColliderEventListener.Get(GameObject).onTriggerEnter -= HandleTriggerEvent;
			}
			base.OnStateExit();
		}

		#endregion Public Methods

		#region Private Methods

        private void HandleTriggerEvent(UnityEngine.Collider otherCollider)
		{
			// Later triggers overwrite earlier ones, and the value stays after the state exits.
			this.otherCollider.Value = otherCollider;
		}

		#endregion Private Methods
	}
}
