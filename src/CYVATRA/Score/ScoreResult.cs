/*
 * Holds the outcome of a playable level with pooled reset support, and RegularLevelResult applies
 * it to saved progress. SaveScore awards Score as coins, keeps the best star count on the level
 * and counts a try. A result under three stars also increments the LevelFailedPowerUp counter in
 * player prefs.
 */
using elbeRo.Platform;
using elbeRo.Pooling;
using elbeRo.Utilities;

namespace CYVATRA.Score
{
    public abstract class PlayableLevelResult : ILevelResult<Level.PlayableLevelData>, IPoolObject
    {
        public int NewStars
        {
            get;
            protected set;
        }

        public int PreviousStars
        {
            get;
            protected set;
        }

        public int Score
        {
            get;
            protected set;
        }

        public Level.PlayableLevelData Level
        {
            get;
            protected set;
        }

        public bool Succeeded
        {
            get;
            protected set;
        }

        public virtual void OnReturnedToPool()
        {
            Level = null;
            // -1 marks score and stars as unset once the result is back in the pool.
            Score = -1;
            NewStars = -1;
            PreviousStars = 0;
            Succeeded = false;
        }

        public abstract void SaveScore();
    }

    public class RegularLevelResult : PlayableLevelResult
    {
        public Level.RegularLevelData RegularLevel
        {
            get { return Level as Level.RegularLevelData; }
        }

        public RegularLevelResult(Level.RegularLevelData level, int score, int stars, bool succeeded)
        {
            Level = level;
            Score = score;
            NewStars = stars;
            // This is captured before SaveScore may raise WonStars, so it keeps the stars held
            // before this attempt.
            PreviousStars = level.WonStars;
            Succeeded = succeeded;
        }

        public override void SaveScore()
        {
            if (NewStars < 3)
            {
                PlayerPrefsManager.SetInt("LevelFailedPowerUp", PlayerPrefsManager.GetInt("LevelFailedPowerUp", 0) + 1);
            }
            LocalPlayer.AddCredits(Score, MoneyType.Coin, SpilGames.Unity.Helpers.PlayerData.PlayerDataUpdateReasons.LevelComplete, "Level Coins Collected");
           
            // Only an improvement is stored: winning 2 stars on a level that already has 3 leaves
            // 3.
            if (NewStars > RegularLevel.WonStars)
            {
                RegularLevel.WonStars = NewStars;
            }
     
            RegularLevel.NumTries++;
        }
    }
}
