using UnityEngine;

namespace elbeRo.StateMachine.Conditions.MonoBehaviour
{
  /// <summary>
  /// Condition for testing whether an enabled <see cref="UnityEngine.MonoBehaviour">MonoBehaviour</see> is enabled.
  /// </summary>
  [AddComponentMenu("MonoBehaviour/MonoBehaviour: Is Enabled")]
  public sealed class IsEnabled : AbstractMonoBehaviourCondition
  {
    /// <summary>
    /// Serialized field for storing the is enabled.
    /// </summary>
    [SerializeField]
    private bool isEnabled = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // The enabled flag is compared only for an existing behaviour; without one the result comes
      // from base.Validate(), not from isEnabled.
      return MonoBehaviour ? MonoBehaviour.enabled.Equals( isEnabled ) : base.Validate();
    }
  }
}
