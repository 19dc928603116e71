/*
 * Target kinds: all, soccer or basketball.
 */
namespace CYVATRA.Show.Tricks
{
	public enum TargetType
	{
		All,
		Soccer,
		BasketBall
	}
}
