namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	/// <summary>
	///  Returns the position weight of the specified IK hint (0 = at the original animation before IK, 1 = at the hint).
	/// </summary>
	[AddComponentMenu("Animator/Animator: Get IK Hint Position Weight")]
	public sealed class GetIKHintPositionWeight : AbstractAnimatorAction {
		#region Inspector
		[Tooltip("The AvatarIKHint that is set.")]
		[SerializeField]
		private AvatarIKHint hint;

		/// <summary>
		/// Written on entry; with everyFrame set it is overwritten on each update with the current
		/// weight.
		/// </summary>
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter weight;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.weight.Value = this.animator.GetIKHintPositionWeight(this.hint);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.weight.Value = this.animator.GetIKHintPositionWeight(this.hint);
			}
		}
	}
}
