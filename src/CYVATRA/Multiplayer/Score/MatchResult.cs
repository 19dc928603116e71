/*
 * Outcome of a multiplayer match: win, draw or fail.
 */
namespace CYVATRA.Multiplayer.Score
{
	public enum MatchResult
	{
		Win,
		Draw,
		Fail
	}
}
