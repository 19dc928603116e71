/*
 * Copies the Animator's playback time into a referenced float parameter on state entry. When
 * everyFrame is enabled, it copies the value again on each update call, so the parameter can
 * follow playback while the state runs.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Playback Time")]
	public sealed class GetPlaybackTime : AbstractAnimatorAction {
		#region Inspector
		[SerializeField]
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		private FloatParameter playbackTime;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.playbackTime.Value = this.animator.playbackTime;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.playbackTime.Value = this.animator.playbackTime;
			}
		}
	}
}
