/// <summary>
/// Quadratic easing: outQuad slows down and inQuad speeds up. At half the duration, inQuad returns
/// the start plus a quarter of the change, and outQuad the start plus three quarters.
/// </summary>
public class Easing
{
	public static float outQuad(float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		currentTime = -currentTime * (currentTime - 2f);
		return currentTime * changeInValue + startValue;
	}

	public static float inQuad(float currentTime, float startValue, float changeInValue, float duration)
	{
		currentTime /= duration;
		currentTime *= currentTime;
		return currentTime * changeInValue + startValue;
	}
}
