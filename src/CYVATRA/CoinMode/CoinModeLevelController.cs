/*
 * Runs a coin level without retries and turns the player's current score into a coin result. The
 * score is doubled when the coin doubler is owned.
 */
using elbeRo.Audio;
using elbeRo.Singleton;
using CYVATRA.Level;
using CYVATRA.Score;
using UnityEngine;

namespace CYVATRA.CoinMode
{
    public class CoinModeLevelController : PlayableLevelController
    {
        public CoinModeLevelData CoinLevel { get { return Level as CoinModeLevelData; } }

        public override bool CanRetryLevel { get { return false; } }

        public CoinModeLevelController(CoinModeLevelData level) : base(level)
        {
            Level = level;
        }

        public override PlayableLevelResult GetLevelResult()
        {
            var resultScore = LocalPlayer.CurrentPlayerData.ScoreData.CurrentScore;
            // Example: a score of 120 pays 240 coins with the doubler.
            if (Platform.IAP.IAPManager.HasCoinDoubler)
                resultScore *= 2;

            return new CoinModeLevelResult(CoinLevel, resultScore);
        }
    }
}
