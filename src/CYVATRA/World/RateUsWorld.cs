using System;
using System.Linq;
using elbeRo.Platform;
using UnityEngine;

namespace CYVATRA.World
{
	/// <summary>
	/// The "support us" entry of the world selection. It holds no levels; tapping it opens the
	/// store page to rate the game, after which it is no longer shown.
	/// </summary>
	public class RateUsWorld : AbstractWorld
	{
		private const string RatedKey = "RateUsWorld.Rated";

		[SerializeField]
		private string rateUrl = string.Empty;

		/// <summary>
		/// The first RateUsWorld of the world database, or null.
		/// </summary>
		public static RateUsWorld Instance
		{
			get { return WorldDatabase.GetWorldsOfType<RateUsWorld>().FirstOrDefault(); }
		}

		public override bool IsVisible
		{
			get { return base.IsVisible && !PlayerPrefsManager.GetBool(RatedKey, false); }
			set { base.IsVisible = value; }
		}

		/// <summary>
		/// Always open to a tap, but there is nothing to play in it.
		/// </summary>
		public override bool IsUnlocked { get { return true; } set { } }

		public override bool IsPlayable { get { return false; } }

		public override void TryInteraction(Action<bool> onInteraction = null)
		{
			if (!string.IsNullOrEmpty(rateUrl))
			{
				Application.OpenURL(rateUrl);
			}

			PlayerPrefsManager.SetBool(RatedKey, true);

			if (onInteraction != null)
			{
				onInteraction(true);
			}
		}
	}
}
