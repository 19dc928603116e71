namespace CYVATRA.Score
{
	/// <summary>
	/// ILevel is an unconstrained type parameter here, not the CYVATRA.Level interface, so any type
	/// fits.
	/// </summary>
	public interface ILevelResult<ILevel>
	{
		ILevel Level { get; }
	}
}
