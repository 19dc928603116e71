using System;
using System.Collections.Generic;
using elbeRo.Attributes;
using elbeRo.Localization;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Level;
using CYVATRA.LevelEditor.UI.Dialogues;
using UnityEngine;

namespace CYVATRA.World
{
	/// <summary>
	/// A world holding an ordered list of levels and the arenas its shows are played in.
	/// Tapping it when unlocked makes it the current world and opens the level selection.
	/// </summary>
	public class LevelWorld : AbstractWorld
	{
		[SerializeField]
		[ReorderableList(true, true, true, true)]
		private List<AbstractLevelData> levelDataList = new List<AbstractLevelData>();

		/// <summary>
		/// One arena per show type. A type without an entry falls back to the first one.
		/// </summary>
		[SerializeField]
		private List<ArenaSettings> arenas = new List<ArenaSettings>();

		/// <summary>
		/// Bonus worlds read their audience cooldown from other remote config keys.
		/// </summary>
		[SerializeField]
		private bool isBonusWorld;

		/// <summary>
		/// When set, the world unlocks by progress once this level has won a star.
		/// </summary>
		[SerializeField]
		private RegularLevelData unlockRequirement;

		[SerializeField]
		private LocalizationSelector unlockWorldLoca;

		public List<AbstractLevelData> LevelDataList { get { return levelDataList; } }

		public bool IsBonusWorld { get { return isBonusWorld; } }

		public IEnumerable<AbstractLevelData> VisibleLevel
		{
			get { return levelDataList.FindAll(l => l && l.IsVisible); }
		}

		/// <summary>
		/// The last level that counts for the world index, or the last entry when none counts.
		/// </summary>
		public AbstractLevelData LastLevel
		{
			get
			{
				AbstractLevelData last = levelDataList.FindLast(l => l && l.CountForWorldIndex);
				return last ? last : (levelDataList.Count > 0 ? levelDataList[levelDataList.Count - 1] : null);
			}
		}

		public override bool UnlockRequirementsFulfilled
		{
			get { return unlockRequirement != null && unlockRequirement.WonStars > 0; }
		}

		public override string UnlockWorldLoca
		{
			get { return unlockWorldLoca.LocaID; }
		}

		public ArenaSettings GetArenaByType(ShowType type)
		{
			for (int i = 0; i < arenas.Count; i++)
			{
				if (arenas[i].type == type)
				{
					return arenas[i];
				}
			}

			return arenas.Count > 0 ? arenas[0] : default(ArenaSettings);
		}

		/// <summary>
		/// Counts from zero among the levels that count for the world index, so the first regular
		/// level is 0. A level outside this world gives -1.
		/// </summary>
		public int GetLevelNumber(AbstractLevelData level)
		{
			int number = 0;
			for (int i = 0; i < levelDataList.Count; i++)
			{
				AbstractLevelData entry = levelDataList[i];
				if (entry == level)
				{
					return number;
				}

				if (entry && entry.CountForWorldIndex)
				{
					number++;
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns null when no level of this world has the id.
		/// </summary>
		public AbstractLevelData GetLevelByID(int levelId)
		{
			return levelDataList.Find(l => l && l.LevelId == levelId);
		}

		public override void TryInteraction(Action<bool> onInteraction = null)
		{
			if (IsUnlocked && !IsPendingUnlock)
			{
				WorldManager.CurrentWorld = this;
				MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu("LevelSelect", null, MenuDeactivationType.Deactivate);
			}
			else if (!IsPendingUnlock)
			{
				MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show(UnlockWorldLoca, "OK", null, false, null, null);
			}

			if (onInteraction != null)
			{
				onInteraction(IsUnlocked);
			}
		}
	}
}
