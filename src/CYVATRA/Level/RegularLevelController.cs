/*
 * Builds the result of a regular level: stars come from the audience satisfaction, the current
 * score is doubled when the coin doubler is owned, and star coins are then added undoubled.
 */
namespace CYVATRA.Level 
{
	using elbeRo.Singleton;
	using CYVATRA.GameLogic;
	using CYVATRA.Platform.IAP;
	using CYVATRA.Score;
	using CYVATRA.Show;
	
	public class RegularLevelController : PlayableLevelController 
	{
		public RegularLevelController (RegularLevelData level) : base(level) 
		{
		    this.Level = level;
		}

		public RegularLevelData RegularLevel { get { return Level as RegularLevelData; } }

		public override PlayableLevelResult GetLevelResult()
		{
			var newStars = GameSettings.GetStarsBySatisfaction(MonoBehaviourSingleton<Audience>.Instance.Satisfaction);
			
			var earnedScore = LocalPlayer.CurrentPlayerData.ScoreData.CurrentScore;
			if (IAPManager.HasCoinDoubler)
			{
				earnedScore *= 2;
			}

			// With 1 star already won and 3 new stars, i runs 0 to 3 and only stars 2 and 3 add
			// their coins.
			for (var i = 0; i <= newStars; i++)
			{
				// only get score for new starts
				if (i > RegularLevel.WonStars)
				{
					var coins = GameSettings.GetLevelStarCoins(i);
					earnedScore += coins;
				}
			}
			
			// don't use newStars here: it gets updated when everyone is cheering
			var showFinishedSuccessfully = MonoBehaviourSingleton<Audience>.Instance.Satisfaction >= 50;

			return new RegularLevelResult(RegularLevel, earnedScore, newStars, showFinishedSuccessfully);
		}
	}
}
