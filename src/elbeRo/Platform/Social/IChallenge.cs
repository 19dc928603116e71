namespace elbeRo.Platform.Social
{
    /// <summary>
    /// Marks a challenge sent to another player (an achievement or a leaderboard score).
    /// </summary>
    public interface IChallenge
    {
    }
}
