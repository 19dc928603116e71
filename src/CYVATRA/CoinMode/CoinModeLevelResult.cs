/*
 * A coin level result that always counts as succeeded and pays its score out as coin credits.
 */
using CYVATRA.Score;
using SpilGames.Unity.Helpers.PlayerData;

namespace CYVATRA.CoinMode
{
    public class CoinModeLevelResult : PlayableLevelResult
    {
        public CoinModeLevelData CoinLevel { get { return Level as CoinModeLevelData; } }

        public CoinModeLevelResult(CoinModeLevelData level, int score)
        {
            Level = level;
            Score = score;
            Succeeded = true;
        }

        public override void SaveScore()
        {
            // Saving the score means crediting it as coins, recorded with the LevelComplete
            // reason.
            LocalPlayer.AddCredits(Score, MoneyType.Coin, PlayerDataUpdateReasons.LevelComplete, "Level Coins Collected");
        }
    }
}
