namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	/// <summary>
	/// Gets the position weight for the specified IK goal: 0 means the human pose is without any IK applied, whereas 1 means the human pose is fully determined by IK.
	/// </summary>
	[AddComponentMenu("Animator/Animator: Get IK Position Weight")]
	public sealed class GetIKPositionWeight : AbstractAnimatorAction {
		#region Inspector
		[Tooltip("The AvatarIKGoal that is set.")]
		[SerializeField]
		private AvatarIKGoal goal;

		/// <summary>
		/// Written on entry; with everyFrame set it is overwritten on each update with the goal's
		/// current weight.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter weight;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.weight.Value = this.animator.GetIKPositionWeight(this.goal);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.weight.Value = this.animator.GetIKPositionWeight(this.goal);
			}
		}
	}
}
