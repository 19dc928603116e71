/*
 * Makes a world that, on interaction, starts one of its multiplayer levels when unlocked or shows
 * the localized unlock hint in an error dialogue when locked; while an unlock is pending it does
 * neither.
 */
using System;
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.Localization;
using elbeRo.Singleton;
using CYVATRA.Level;
using CYVATRA.LevelEditor.UI.Dialogues;
using CYVATRA.Multiplayer;
using CYVATRA.Multiplayer.Level;
using UnityEngine;

namespace CYVATRA.World
{
	/// <summary>
	/// The world of the parties against a ghost. Tapping it when unlocked starts the party of the
	/// chosen level (Utilities.CurrentMultiplayerLevelIndex).
	/// </summary>
	public class MultiplayerWorld : AbstractWorld
	{
		[SerializeField]
		[ReorderableList(true, true, true, true)]
		private List<MultiplayerLevelData> levelDataList = new List<MultiplayerLevelData>();

		[SerializeField]
		private RegularLevelData unlockRequirement;

		[SerializeField]
		private LocalizationSelector unlockWorldLoca;

		public List<MultiplayerLevelData> LevelDataList { get { return levelDataList; } }

		public override bool UnlockRequirementsFulfilled
		{
			// A missing requirement level keeps the world locked; otherwise one won star on that
			// level is enough.
			get { return unlockRequirement != null && unlockRequirement.WonStars > 0; }
		}

		public override string UnlockWorldLoca
		{
			get { return unlockWorldLoca.LocaID; }
		}

		public override void TryInteraction(Action<bool> onInteraction = null)
		{
			if (IsUnlocked && !IsPendingUnlock && levelDataList.Count > 0)
			{
				WorldManager.CurrentWorld = this;
				// The stored index is clamped to the list, so with three levels an index of 5
				// starts levelDataList[2] and -1 starts levelDataList[0].
				int index = Mathf.Clamp(Utilities.CurrentMultiplayerLevelIndex, 0, levelDataList.Count - 1);
				LevelManager.StartLevel(levelDataList[index]);
			}
			else if (!IsUnlocked && !IsPendingUnlock)
			{
				MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show(UnlockWorldLoca, "OK", null, false, null, null);
			}

			// The callback runs on every call with IsUnlocked, even when no level was started.
			if (onInteraction != null)
			{
				onInteraction(IsUnlocked);
			}
		}
	}
}
