using elbeRo.Singleton;
using elbeRo.StateMachine.Parameters;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// Ends a played trickset: the audience takes its bonus for the time the trickset took
	/// (Trickset.GetAudienceBonus), then the tricks are cleared. The action is finished once they
	/// are gone.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Clear Trickset")]
	public sealed class ClearTrickset : AbstractShowAction
	{
		[SerializeField]
		private BoolParameter tween = true;

		[SerializeField]
		private FloatParameter time = 1f;

		public override void OnStateEnter()
		{
			base.OnStateEnter();

			Trickset trickset = Runtime.LevelController.CurrentTrickset;
			MonoBehaviourSingleton<Audience>.Instance.Satisfaction += trickset.GetAudienceBonus().bonus;

			Runtime.LevelController.ClearTrickset(tween.Value, time.Value);
			IsFinished = trickset.IsDestroyed;
		}

		public override void OnStateUpdated()
		{
			base.OnStateUpdated();

			IsFinished = Runtime.LevelController.CurrentTrickset.IsDestroyed;
		}
	}
}
