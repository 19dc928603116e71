/*
 * Copies the Animator's layer count into a referenced float parameter on entry. With everyFrame
 * set, each update call copies it again, so the parameter tracks layers added or removed while the
 * state runs.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Layer Count")]
	public sealed class GetLayerCount : AbstractAnimatorAction {
		#region Inspector
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private FloatParameter layerCount;

		[SerializeField]
		private bool everyFrame = false;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.layerCount.Value = this.animator.layerCount;
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.layerCount.Value = this.animator.layerCount;
			}
		}
	}
}
