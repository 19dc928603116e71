/*
 * A dialog with no data of its own: Show passes the optional hide callback on to the base dialog,
 * and UpdateData has nothing to refresh.
 */
using System;
using elbeRo.Extensions;
using elbeRo.Localization;
using CYVATRA.Game.Costumes;
using CYVATRA.GameLogic;
using CYVATRA.Shop;
using SpilGames.Unity.Helpers.PlayerData;
using UnityEngine;

namespace CYVATRA.UI.Dialogues
{
	public sealed class MoneyWarningDialogue : AbstractDialog<MoneyWarningDialogue>
	{
		public void Show(Action onHide = null)
		{
			ShowInternal(onHide);
		}

		public override void UpdateData()
		{
		}
	}
}
