/*
 * World asset holding the ordered coin levels, the regular level whose unlock enables coin mode,
 * and the text shown while it is locked. Interacting with the world starts coin mode through
 * CoinMode.TryStartCoinMode.
 */
using CYVATRA.World;
using System;
using System.Collections.Generic;
using UnityEngine;
using elbeRo.Localization;
using elbeRo.Attributes;
using CYVATRA.Level;

namespace CYVATRA.CoinMode
{
	public class CoinModeWorld : AbstractWorld
	{
		[SerializeField] private LocalizationSelector unlockWorldLoca = null;
		[SerializeField] [ReorderableList(true, true, true, true)] private List<CoinModeLevelData> levelDataList = null;

		[SerializeField] private RegularLevelData unlockRequirement = null;

		/// <summary>
		/// Fulfilled as soon as the referenced regular level is unlocked;
		/// CoinMode.TryUnlockCoinMode reads this to unlock the world.
		/// </summary>
		public override bool UnlockRequirementsFulfilled { get { return unlockRequirement.IsUnlocked; } }
		public List<CoinModeLevelData> LevelDataList { get { return levelDataList; } }

		public override string UnlockWorldLoca { get { return unlockWorldLoca.LocaID; } }

		public override void TryInteraction(Action<bool> onInteraction = null)
		{
			CoinMode.TryStartCoinMode(onInteraction);
		}
	}
}
