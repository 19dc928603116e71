using System;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Singleton;
using CYVATRA.GameLogic;
using CYVATRA.Show;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
	/// <summary>
	/// The audience bar of the finish screen. On every enable it fills from 0 up to the
	/// audience's satisfaction (0 to 100), showing a star for each one the shown value has won,
	/// then lets the preview cheer or mourn and raises OnFinished.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/FinishScreenBar")]
	public sealed class FinishScreenBar : UIBase
	{
		public event Action OnFinished;

		[SerializeField]
		private UISprite fill;

		/// <summary>
		/// Star i is shown once the value reached wins more than i stars.
		/// </summary>
		[SerializeField]
		private GameObject[] stars = new GameObject[0];

		/// <summary>
		/// Optional; plays the happy or sad animation when the bar is full.
		/// </summary>
		[SerializeField]
		private UIFinishScreenPreview preview;

		[SerializeField]
		private float delay = 0.5f;

		[SerializeField]
		private float duration = 1.5f;

		private int target;
		private float elapsed;
		private bool filling;

		protected override void OnEnable()
		{
			base.OnEnable();

			Audience audience = MonoBehaviourSingleton<Audience>.Instance;
			target = audience ? audience.Satisfaction : 0;
			elapsed = 0f;
			filling = true;
			ShowValue(0f);
		}

		/// <summary>
		/// Unscaled, so the bar also fills while the game time stands still.
		/// </summary>
		private void Update()
		{
			if (!filling)
			{
				return;
			}

			elapsed += Time.unscaledDeltaTime;
			float progress = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
			ShowValue(target * progress);

			if (progress >= 1f)
			{
				filling = false;

				if (preview)
				{
					preview.PlayFinishAnimation(target >= 50);
				}

				if (OnFinished != null)
				{
					OnFinished();
				}
			}
		}

		private void ShowValue(float value)
		{
			if (fill)
			{
				fill.fillAmount = value / Audience.MaxSatisfaction;
			}

			int wonStars = GameSettings.GetStarsBySatisfaction(Mathf.FloorToInt(value));
			for (int i = 0; i < stars.Length; i++)
			{
				if (stars[i])
				{
					NGUITools.SetActive(stars[i], i < wonStars);
				}
			}
		}
	}
}
