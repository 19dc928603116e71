/*
 * Writes the name of a clip currently playing on one Animator layer into a referenced string
 * parameter, on entry and, with everyFrame set, on each update. The layer index is read from its
 * parameter on every call.
 */
namespace elbeRo.StateMachine.Actions.Animator {

	using elbeRo.StateMachine.Parameters;
	using UnityEngine;

	[AddComponentMenu("Animator/Animator: Get Current Animator Clip Name")]
	public sealed class GetCurrentClipName : AbstractAnimatorAction {
		#region Inspector
		[Parameter(AllowedType = ParameterAttribute.Type.ParameterReference)]
		[SerializeField]
		private StringParameter clipName;

		[SerializeField]
		private bool everyFrame = false;

		[SerializeField]
		private IntParameter layerIndex = 0;
		#endregion

		public override void OnStateEnter() {
			base.OnStateEnter();

			this.clipName.Value = this.GetFirstClipNameOfLayer(this.layerIndex);
		}

		public override void OnStateUpdated() {
			base.OnStateUpdated();

			if (this.everyFrame) {
				this.clipName.Value = this.GetFirstClipNameOfLayer(this.layerIndex);
			}
		}

		private string GetFirstClipNameOfLayer(int layerIndex) {
			AnimatorClipInfo[] currentClips = this.animator.GetCurrentAnimatorClipInfo(layerIndex);

			// During a blend several clips can be reported, and only the first entry in the array
			// is used. An empty array, for example when the layer plays no clip, yields null
			// instead of an index error.
			if (currentClips.Length > 0) {
				AnimationClip currentClip = currentClips[0].clip;

				return currentClip.name;
			}
			
			return null;
		}
	}
}
