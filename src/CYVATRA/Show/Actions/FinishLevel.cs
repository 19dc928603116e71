using elbeRo.EventSystems;
using CYVATRA.Events.Level;
using CYVATRA.Level;
using CYVATRA.Score;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// The show's finish: pending combos are banked, the level result is made and saved (it is
	/// LevelManager.CurrentLevelResult from now on), a success unlocks the next level, and the
	/// LevelCompletedEvent goes out.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Finish Level")]
	public sealed class FinishLevel : AbstractShowAction
	{
		public override void OnStateEnter()
		{
			base.OnStateEnter();

			ScoreManager.StopCombos();

			PlayableLevelResult result = Runtime.LevelController.GetLevelResult();
			LevelManager.CurrentLevelResult = result;
			result.SaveScore();

			PlayableLevelData level = result.Level;
			LevelManager.LastLevelFinished = result.Succeeded && level.IsLastLevel;
			AbstractLevelData nextLevel = LevelManager.GetNextLevel(level);
			if (result.Succeeded && nextLevel)
			{
				LevelManager.PendUnlockLevel(nextLevel);
			}

			EventSystem.Instance.SendEvent<LevelCompletedEvent<PlayableLevelData>>((@event) =>
			{
				@event.Level = level;
				@event.Succeeded = result.Succeeded;
			});
		}
	}
}
