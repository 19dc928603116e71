using elbeRo.Audio;
using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Audio
{
  /// <summary>
  /// Condition for testing whether a target <see cref="AudioObjectComponent">AudioObjectComponent</see> is paused.
  /// </summary>
  [AddComponentMenu("Audio/Is Paused")]
  public sealed class IsPaused : AbstractAudioCondition
  {
    /// <summary>
    /// Serialized field for storing the audio component.
    /// </summary>
    [SerializeField]
    [Parameter( AllowedType = ParameterAttribute.Type.ParameterReference )]
    private ObjectParameter audio = null;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // False when the parameter is empty, destroyed or holds anything but an
      // AudioObjectComponent; IsPaused is read only after the type test has passed.
      return audio.Value && audio.Value is AudioObjectComponent && (audio.Value as AudioObjectComponent).IsPaused;
    }
  }
}
