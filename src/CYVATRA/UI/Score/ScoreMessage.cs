/*
 * Pooled message that shows gained points, a description and a combo count. SetPoints either
 * counts the points label toward the new value or sets it at once; the points field always holds
 * the latest target. With stayOnPosition, Update moves the message each frame over a world
 * position, as seen by the main camera. Dismiss returns the object to GameObjectPool, and
 * OnReturnedToPool clears the labels, stops counting and resets the stored values. Subclasses may
 * override Bounce, Dismiss and OnMultiplierChanged.
 */
using UnityEngine;
using elbeRo.Pooling;
using elbeRo.Extensions;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Utilities;

namespace CYVATRA.UI.Score
{
	/// <summary>
	/// Score message.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/ScoreMessage")]
	public class ScoreMessage : UIBase
	{
		[SerializeField] protected UILabel pointsLabel;
		[SerializeField] protected UILabel descriptionLabel;
		[SerializeField, UnityEngine.Serialization.FormerlySerializedAs("multiplierLabel")] protected UILabel comboLabel;

		[SerializeField] private bool useCountUp = true;
		[SerializeField] private float countUpTime = 0.50f;

		[SerializeField] private bool stayOnPosition = false;

		[HideInInspector] public Vector3 position;
		[HideInInspector] public Vector3 scale = Vector3.one;

		protected int points;
		protected int currentCombo;

		protected bool dismiss = false;
		private elbeRo.General.Coroutine countUpCoroutine;

		private Camera uiCamera;

		protected CYVATRA.Game.PlayerData player;

		#region Overrides

		protected override void Awake()
		{
			// The camera that renders this object's layer; without it Update never repositions the
			// message.
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}

		public virtual void Bounce()
		{

		}

		public virtual void Update()
		{
			if (uiCamera && stayOnPosition)
			{
				// The world point is projected to the screen by the main camera and back into UI
				// space by the UI camera, so the message tracks that point as the main camera
				// moves.
				Vector3 p = position;
				Vector3 pp = UnityEngine.Camera.main.WorldToScreenPoint(p);
				p = uiCamera.ScreenToWorldPoint(pp);
				// Flattening z keeps the message on the UI plane whatever depth ScreenToWorldPoint
				// returned.
				p.z = 0f;
				cachedTransform.position = p;
			}
		}

		public virtual void Dismiss()
		{
            GameObjectPool.ReturnToPool(cachedGameObject);
		}

		#endregion

		// Set points
		public void SetPoints(int p)
		{
			// Equal points skip the count and just rewrite the label; with useCountUp off, every
			// call sets the label directly.
			if (useCountUp && points != p)
			{
				if (countUpCoroutine != null)
				{
					countUpCoroutine.KillCoroutine();
				}
				// A replacing count starts from points, the previous target, not from the number
				// the label shows mid-count.
				countUpCoroutine = CounterUtility.StartCountUpTime(points, p, countUpTime, 0.0f, (i) => 
				{
					UpdatePointsLabel(i);
				}, null, () => { countUpCoroutine = null; });
				points = p;
			}
			else
			{
				points = p;
				UpdatePointsLabel(points);
			}
		}

		// Set text
		public void SetText(string text)
		{
			if (descriptionLabel)
			{
				descriptionLabel.text = text;
			}
		}

		public void SetComboCounter(int combo)
		{
			// With no comboLabel, currentCombo stays unchanged and OnMultiplierChanged is not
			// called. Repeating the same combo also does nothing.
			if (currentCombo != combo && comboLabel)
			{
				currentCombo = combo;
				// A combo of 3 is shown as "3X".
				comboLabel.text = combo + "X";
				OnMultiplierChanged();
			}
		}

		public void SetScoreTarget(CYVATRA.Game.PlayerData player)
		{
			this.player = player;
		}

		protected virtual void OnMultiplierChanged()
		{

		}

		/// <summary>
		/// Resets the message so the next use starts from zero points and combo 0; any running
		/// count is stopped so it cannot write into a reused label.
		/// </summary>
		protected virtual void OnReturnedToPool()
		{
			if (countUpCoroutine != null)
			{
				countUpCoroutine.KillCoroutine();
				countUpCoroutine = null;
			}
			if (descriptionLabel)
			{
				descriptionLabel.text = string.Empty;
			}
			if (comboLabel)
			{
				comboLabel.text = string.Empty;
			}
			if (pointsLabel)
			{
				pointsLabel.text = string.Empty;
			}

			dismiss = false;
			currentCombo = 0;
			points = 0;
		}

		private void UpdatePointsLabel(int p)
		{
			if (pointsLabel)
			{
				// Points always show with a plus sign, so 250 appears as "+250".
				pointsLabel.text = "+" + p.IntToStringCulture();
			}
		}
	}
}
