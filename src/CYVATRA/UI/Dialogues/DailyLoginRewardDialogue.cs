/*
 * Displays the coin amount just paid out: Show stores the number and UpdateData writes it,
 * culture-formatted, into coinsLabel when that label is assigned.
 */
using System.Xml.Serialization;
using elbeRo.Attributes;
using elbeRo.Audio;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Platform;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Level;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	[AddComponentMenu("CYVATRA/LevelEditor/UI/Dialogues/Daily Login Reward Dialogue")]
	public sealed class DailyLoginRewardDialogue : AbstractDialog<DailyLoginRewardDialogue>
	{
		#region Inspector Variables

		[SerializeField]
		private UILabel coinsLabel;

		#endregion

		#region Private Variables

		/// <summary>
		/// Set by Show before ShowInternal and read by UpdateData.
		/// </summary>
		int coinAmount;

		#endregion

		public void Show(int coinAmount)
		{
			this.coinAmount = coinAmount;
			ShowInternal();
		}

		public override void UpdateData()
		{
			if (coinsLabel != null)
			{
				coinsLabel.text = coinAmount.IntToStringCulture();
			}
		}
	}
}
