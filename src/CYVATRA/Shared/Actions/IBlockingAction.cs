/*
 * An action that others can poll through IsFinished until it completes.
 */
namespace CYVATRA.Shared.Actions
{
	public interface IBlockingAction
	{
		bool IsFinished { get; }
	}
}
