/*
 * An objective exposing only an IsReady flag.
 */
namespace CYVATRA.Show.Tricks
{
	public interface IAnimatedObjective
	{
		bool IsReady { get; }
	}
}
