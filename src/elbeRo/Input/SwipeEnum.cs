/*
 * Swipe progress (idle, running, finished) and its four directions.
 */
namespace elbeRo.Input
{
	public enum SwipeState
	{
		Idle,
		Running,
		Finished
	}

	public enum SwipeDirection
	{
		Left,
		Right,
		Up,
		Down
	}
}
