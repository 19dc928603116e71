namespace elbeRo.StateMachine.Conditions.Audio
{
  /// <summary>
  /// Base class for audio conditions.
  /// </summary>
  public abstract class AbstractAudioCondition : SerializedCondition
  {
  }
}
