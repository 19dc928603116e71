/*
 * Stops an ongoing Animator target match once, on state entry. The completeMatch parameter decides
 * whether the object snaps fully onto the target at the next frame or stops where it is.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Interrupt Match Target")]
	public sealed class InterruptMatchTarget : AbstractAnimatorAction {

		#region Inspector
		
		[Tooltip("Will make the gameobject match the target completely at the next frame.")]
		[SerializeField]
		public BoolParameter completeMatch;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.animator.InterruptMatchTarget(this.completeMatch);
		}
	}
}
