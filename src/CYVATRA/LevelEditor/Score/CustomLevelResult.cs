using CYVATRA.Score;
using CYVATRA.GameLogic;
using elbeRo.Extensions;
using elbeRo.Singleton;
using CYVATRA.LevelEditor.Level;
using SpilGames.Unity.Helpers;
using SpilGames.Unity.Helpers.PlayerData;

namespace CYVATRA.LevelEditor.Score
{
	/// <summary>
	/// Stores the score of the last level of the last game.
	/// </summary>
	public class CustomLevelResult : PlayableLevelResult
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomLevelResult"/> class.
		/// </summary>
		public CustomLevelResult (CustomLevelData level, int score, int stars, bool succeeded)
		{
			// The level is stored in the base Level. CustomLevel casts it back, and since this
			// constructor only takes CustomLevelData, the cast finds a custom level.
			this.Level = level;
			this.Score = score;
			this.NewStars = stars;
			this.Succeeded = succeeded;
		}

		#endregion

		//Public
		public CustomLevelData CustomLevel {
			get { return Level as CustomLevelData; }
		}

		public override void SaveScore ()
		{
			//Save won stars in, cool
			CustomLevel.WonStars = NewStars;

			//Add score, might be doubled by the IAPComponents

			LocalPlayer.AddCredits(Score, MoneyType.Coin, PlayerDataUpdateReasons.LevelComplete, "Level Coins Collected");
				
		}
	}
}
