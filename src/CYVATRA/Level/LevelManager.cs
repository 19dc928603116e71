using System;
using System.Collections.Generic;

using UnityEngine;

using elbeRo.Extensions;
using elbeRo.EventSystems;
using Singleton = elbeRo.Singleton;

using CYVATRA.Events.Level;
using CYVATRA.GameLogic;
using CYVATRA.Platform.IAP;
using CYVATRA.Score;
using CYVATRA.UI;
using CYVATRA.UI.Dialogues;
using CYVATRA.Shop;
using CYVATRA.Show;
using CYVATRA.World;

namespace CYVATRA.Level
{
	/// <summary>
	/// Static entry point for level flow: starting, restarting and cancelling shows, and unlocking
	/// levels.
	/// </summary>
	[AddComponentMenu("CYVATRA/Level/LevelManager")]
	public static class LevelManager
	{
		/// <summary>
		/// Find the first level that is pending to unlock.
		/// </summary>
		public static AbstractLevelData FirstPendingUnlockLevel
		{
			get
			{
				// First level in database order whose unlock has been requested but not yet
				// confirmed by UnlockLevel.
				return LevelDatabase.FindLevel<AbstractLevelData>(l => l.IsPendingUnlock);
			}
		}
		
		/// <summary>
		/// Find the last unlocked level of the current world.
		/// </summary>
		public static AbstractLevelData LastUnlockedLevel
		{
			get
			{
				AbstractWorld world = WorldManager.CurrentWorld;
				// Only a LevelWorld holds a level list, so any other current world gives null.
				if (world is LevelWorld) 
				{
					// Searches from the end, so this is the highest unlocked level whose unlock is
					// no longer pending.
					return (world as LevelWorld).LevelDataList.FindLastOrDefault (l => !l.IsPendingUnlock && l.IsUnlocked);
				}
				return null;
			}
		}
		
		/// <summary>
		/// The current level controller when a level is being played.
		/// </summary>
		public static PlayableLevelController CurrentLevelController { get; private set; }
		
		public static bool LastLevelFinished { get; set; }
		
		/// <summary>
		/// Gets or sets the currently selected level.
		/// </summary>
		/// <value>The currently selected level.</value>
		public static AbstractLevelData CurrentSelectedLevel { get; set; }
		
		/// <summary>
		/// Gets the last played level.
		/// </summary>
		/// <value>The last played level.</value>
		public static AbstractLevelData LastPlayedLevel { get; private set; }
		
		/// <summary>
		/// Gets or sets the current level result.
		/// </summary>
		/// <value>The current level result.</value>
		public static PlayableLevelResult CurrentLevelResult { get; set; }
		
		/// <summary>
		/// Starts a level.
		/// </summary>
		/// <param name="level">Level.</param>
		public static void StartLevel(PlayableLevelData level, Action onComplete = null)
		{
			// The score is reset before anything starts, so the new run always begins from zero.
			ScoreManager.ResetScore();

			// Stop possibly running show
			if (ShowRuntimeManager.CurrentShowRuntime) {
				// The new controller is assigned only after this stop, so stop handling for the
				// old show disposes the old controller rather than the new one.
				ShowRuntimeManager.StopCurrentShow();
			}

			// Register show stop event
			ShowRuntimeManager.OnShowStopped += HandleShowStopped;
			
			// Create new controller for the level
			CurrentLevelController = level.GetController();
			// This uses the controller's bool operator, which is a plain null check, so a null
			// from GetController lands in the else branch.
			if (CurrentLevelController) {

				Debug.Log ("Start Level - " + level.name);

				LastPlayedLevel = level;

				// Start the show runtime
				CurrentLevelController.StartShowRuntime();
				
				// Increase number of started levels
				LocalPlayer.StartedLevelCount = LocalPlayer.StartedLevelCount + 1;
			}
			else {
				Debug.LogError("Could not start level " + level.name);
			}
		}
		
		/// <summary>
		/// Cancels a level.
		/// </summary>
		public static void CancelLevel()
		{
			// Cancel level
			CurrentLevelController.CancelLevel();
			// This must only be called while a level is running, because CurrentLevelController is
			// used without a check. Order: the controller cancels first, then the show, then
			// try-out mode ends.
			ShowRuntimeManager.CancelCurrentShow();
			ShopManager.ExitTryOutMode();
		}

		/// <summary>
		/// Restarts a level.
		/// </summary>
		public static void RestartLevel()
		{
            Singleton.MonoBehaviourSingleton<UITrainerOverlay>.Instance.HideAll();
			MovieBars.Hide();
			if (Singleton.MonoBehaviourSingleton<MusicSource>.Instance)
				Singleton.MonoBehaviourSingleton<MusicSource>.Instance.FadeOut(1, null);

            // The show is cancelled here, so StartLevel below finds no running show to stop.
            ShowRuntimeManager.CancelCurrentShow();
            ShopManager.ExitTryOutMode();

            if (CurrentLevelController)
            {
                // Read the level before StartLevel, because disposing the controller clears its
                // Level.
                PlayableLevelData level = CurrentLevelController.Level;
                StartLevel(level);
            }
            else if (CurrentLevelResult != null)
            {
                // With no controller, this falls back to the level of the last result. If both are
                // missing, nothing restarts.
                StartLevel(CurrentLevelResult.Level);
            }
		}
		
		/// <summary>
		/// Handles the show stopped event.
		/// </summary>
		/// <param name="show">Show.</param>
		private static void HandleShowStopped(ShowRuntime show)
		{
			// Dispose level
			if (CurrentLevelController)
			{
				// The controller is disposed and cleared, and the handler then removes itself, so
				// each StartLevel subscription handles a single stop.
				CurrentLevelController.Dispose();
				CurrentLevelController = null;
			}

			// Unregister show stop event
			ShowRuntimeManager.OnShowStopped -= HandleShowStopped;
		}

		/// <summary>
		/// Gets a regular level, that could be played to train for badges
		/// </summary>
		/// <returns>An unlocked level that has not yet 3 stars</returns>
		public static RegularLevelData GetTryOutLevel()
		{
			var availableLevels = new List<RegularLevelData>();
			// Only level worlds are searched, in OrderedWorlds order. Locked worlds are skipped
			// below.
			var levelWorlds = WorldManager.OrderedWorlds.FindAll((AbstractWorld w) => { return w is LevelWorld; });
			for (int i = 0; i < levelWorlds.Count; i++)
			{
				var world = levelWorlds[i] as LevelWorld;
				if (world.IsUnlocked)
				{
					for (int j = 0; j < world.LevelDataList.Count; j++)
					{
						var level = world.LevelDataList[j];
						// Level id 1 and levels that already have three stars are never
						// candidates.
						if (level is RegularLevelData && level.IsUnlocked && level.LevelId > 1 && (level as RegularLevelData).WonStars < 3)
						{
							availableLevels.Add(level as RegularLevelData);
						}
					}
				}
			}

			RegularLevelData randomElement = null;
			// The first candidate in world and list order is picked. This is deterministic.
			if (availableLevels.Count > 0)
				randomElement = availableLevels[0];

			// When nothing qualifies, the last played regular level is used, except level 1.
			if (randomElement == null && LastPlayedLevel is RegularLevelData && LastPlayedLevel.LevelId > 1)
				randomElement = LastPlayedLevel as RegularLevelData;

			return randomElement;
		}

		/// <summary>
		/// Pends the unlock level.
		/// </summary>
		/// <param name="level">Level.</param>
		/// <param name="updateGrid">If set to <c>true</c> update grid.</param>
		public static void PendUnlockLevel(AbstractLevelData level, bool updateGrid = true)
		{
			// Nothing happens for a level that cannot be unlocked or is already unlocked.
			if (level.CanBeUnlocked && !level.IsUnlocked)
			{
				// This only marks the level as pending. IsUnlocked stays false until UnlockLevel
				// runs.
				level.IsPendingUnlock = true;
				Singleton.AbstractSingleton<EventSystem>.Instance.SendEvent<UnlockLevelEvent<AbstractLevelData>>((@event) =>
				{
					@event.Level = level;
					@event.UpdateGrid = updateGrid;
				});
			}
		}
		
		/// <summary>
		/// Unlocks the level.
		/// </summary>
		/// <param name="level">Level.</param>
		/// <param name="notify">If set to <c>true</c> notify.</param>
		public static void UnlockLevel(AbstractLevelData level, bool notify)
		{
			// The pending flag is cleared even when the unlock below is skipped.
			level.IsPendingUnlock = false;
			if (level.CanBeUnlocked && !level.IsUnlocked)
			{
				level.IsUnlocked = true;
				if (notify)
				{
					Singleton.AbstractSingleton<EventSystem>.Instance.SendEvent<UnlockLevelEvent<AbstractLevelData>>((@event) =>
					{
						@event.Level = level;
						@event.UpdateGrid = true;
					});
				}
			}
		}

		public static AbstractLevelData GetNextLevel(AbstractLevelData level){
			// Neighbours are found by LevelId plus or minus one among visible levels. A hidden
			// neighbour is not skipped over.
			return LevelDatabase.FindLevel<AbstractLevelData>(l => l.IsVisible && l.LevelId == level.LevelId+1);
		}

		public static AbstractLevelData GetPreviousLevel(AbstractLevelData level){
			return LevelDatabase.FindLevel<AbstractLevelData>(l => l.IsVisible && l.LevelId == level.LevelId-1);
		}

		public static void UnlockAllLevel(){
			List<AbstractLevelData> levels = LevelDatabase.GetAllLevel<AbstractLevelData>();
			for(var i=0;i<levels.Count;i++){
				// notify is false, so no unlock event is sent for each level.
				UnlockLevel(levels[i],false);
			}
		}

	}
}
