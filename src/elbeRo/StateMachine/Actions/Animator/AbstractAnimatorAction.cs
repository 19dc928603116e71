namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Actions.GameObject;

	/// <summary>
	/// Base for actions that work on the Animator of the action's GameObject.
	/// </summary>
	public abstract class AbstractAnimatorAction : AbstractGameObjectAction, IStateMachineAction {

		/// <summary>
		/// The Animator of the GameObject, looked up each time the state is entered; null when
		/// there is none.
		/// </summary>
		protected UnityEngine.Animator animator;

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.animator = this.GameObject ? this.GameObject.GetComponent<UnityEngine.Animator>() : null;
		}
	}
}
