/*
 * Shows one player's score on a label, with an optional name label and costume icon.
 * InitializePlayer binds a PlayerData, fills these from it and records the display in a static
 * map, which GetDisplay reads to find a player's display. OnDisable removes that player's entry.
 * The Score setter writes the label at once. ShowEffect plays a sound, spawns a pooled effect and
 * counts the label from the shown score to the player's current score in ScoreManager over
 * countUpTime seconds.
 */
using UnityEngine;
using CYVATRA.Game;
using CYVATRA.Score;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.Utilities;
using elbeRo.Pooling;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI;
using System.Collections.Generic;

namespace CYVATRA.UI.Score
{
	/// <summary>
	/// Score display.
	/// </summary>
	[AddComponentMenu("CYVATRA/UI/ScoreDisplay")]
	public sealed class ScoreDisplay : UIBase
	{
		public PlayerData Player { get; private set; }

		[SerializeField] private AudioClip sound;
		[SerializeField] private Transform coin;
		[SerializeField] private GameObject effectPrefab;
		[SerializeField] private UILabel label;
		[SerializeField] private UILabel playerNameLabel;
		[SerializeField] private UISprite playerIcon;

		public int Score
		{
			get { return score; }
			set
			{
				score = value;
				label.text = score.IntToStringCulture();
			}
		}

		[SerializeField] private float countUpTime = 0.50f;
		private elbeRo.General.Coroutine countUpCoroutine;

		public Transform Coin
		{
			get { return coin; }
		}

		private int score;

		/// <summary>
		/// Shared by every instance. A later RegisterDisplay for the same player replaces the
		/// earlier display, so each player maps to at most one display.
		/// </summary>
		private static Dictionary<PlayerData, ScoreDisplay> currentDisplays = new Dictionary<PlayerData, ScoreDisplay>();

		protected override void OnEnable()
		{
			base.OnEnable();

			// Every enable shows 0 until InitializePlayer or ShowEffect sets a real score.
			Score = 0;
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			// Removes the player's key whichever display it now maps to, so disabling an older
			// display also drops a newer registration for the same player.
			RemoveDisplay(Player);
		}

		public void InitializePlayer(PlayerData playerData)
		{
			Player = playerData;

			RegisterDisplay(Player, this);

			// Taken from the PlayerData's own ScoreData without a count effect.
			Score = Player.ScoreData.CurrentScore;

			if (playerNameLabel)
			{
				playerNameLabel.text = Player.PlayerName;
			}

			if (playerIcon)
			{
				playerIcon.ApplySerializedSprite(Player.PlayerCostume.PreviewImage);
			}
		}

		public static void RegisterDisplay(PlayerData player, ScoreDisplay display)
		{
			if (player != null)
			{
				currentDisplays[player] = display;
			}
		}

		public static void RemoveDisplay(PlayerData player)
		{
			if (player != null && currentDisplays.ContainsKey(player))
			{
				currentDisplays.Remove(player);
			}
		}

		public static ScoreDisplay GetDisplay(PlayerData player)
		{
			if (player != null && currentDisplays.ContainsKey(player))
			{
				return currentDisplays[player];
			}

			return null;
		}

		public void ShowEffect()
		{
			if(sound)
			{
				AudioManager.PlayOneShot(sound);
			}

			if (effectPrefab)
			{
				// The effect is created under this transform, then moved to this display's world
				// position with unit scale.
				var inst = GameObjectPool.Instantiate(effectPrefab, cachedTransform, null, null, null);
				inst.transform.position = cachedTransform.position;
				inst.transform.localScale = Vector3.one;
			}

			if (countUpCoroutine != null)
			{
				countUpCoroutine.KillCoroutine();
				countUpCoroutine = null;
			}

			// The score field changes on every tick, so a count that replaces a running one
			// continues from the value on screen. The target is read from ScoreManager, not from
			// Player.ScoreData.
			countUpCoroutine = CounterUtility.StartCountUpTime(score, ScoreManager.GetScore(Player).CurrentScore, countUpTime, 0.0f, (s) => 
			{
				score = s;
				label.text = score.IntToStringCulture();
			}, null, () => { countUpCoroutine = null; });
		}

	}
}
