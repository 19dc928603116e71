using UnityEngine;

namespace CYVATRA.UI.Score
{
	/// <summary>
	/// The in-game bonus pop-up: a ScoreMessage that punches when a bonus lands or the combo
	/// grows, and shrinks away before it goes back to the pool.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/ScoreMessageCYVATRA")]
	public sealed class ScoreMessageCYVATRA : ScoreMessage
	{
		[SerializeField]
		private float punchScale = 1.3f;

		[SerializeField]
		private float punchTime = 0.3f;

		[SerializeField]
		private float dismissTime = 0.2f;

		private Vector3 comboRestScale = Vector3.one;

		protected override void Awake()
		{
			base.Awake();

			if (comboLabel)
			{
				comboRestScale = comboLabel.transform.localScale;
			}
		}

		public override void Bounce()
		{
			Punch(cachedTransform, scale);
		}

		protected override void OnMultiplierChanged()
		{
			if (comboLabel)
			{
				Punch(comboLabel.transform, comboRestScale);
			}
		}

		/// <summary>
		/// A second call while shrinking is ignored. Once gone, the points land on the score
		/// target's ScoreDisplay, which counts up to the player's score.
		/// </summary>
		public override void Dismiss()
		{
			if (dismiss)
			{
				return;
			}

			dismiss = true;
			Go.killAllTweensWithTarget(cachedTransform);
			Go.to(cachedTransform, dismissTime, new GoTweenConfig()
				.scale(Vector3.zero)
				.onComplete(tween =>
				{
					// The pool's OnReturnedToPool broadcast misses a message whose HUD has gone
					// inactive meanwhile (the show's end), so it is reset here too.
					OnReturnedToPool();
					base.Dismiss();

					ScoreDisplay display = ScoreDisplay.GetDisplay(player);
					if (display)
					{
						display.ShowEffect();
					}
				}));
		}

		protected override void OnReturnedToPool()
		{
			base.OnReturnedToPool();

			Go.killAllTweensWithTarget(cachedTransform);
			cachedTransform.localScale = scale;
		}

		/// <summary>
		/// Starts from the rest scale, so punches in a row do not grow the target.
		/// </summary>
		private void Punch(Transform target, Vector3 restScale)
		{
			Go.killAllTweensWithTarget(target);
			target.localScale = restScale;
			Go.to(target, punchTime, new GoTweenConfig()
				.scale(restScale * punchScale)
				.setEaseType(GoEaseType.Punch));
		}
	}
}
