using UnityEngine;

namespace elbeRo.StateMachine.Conditions.MonoBehaviour
{
  /// <summary>
  /// Condition for testing whether an <see cref="UnityEngine.MonoBehaviour">MonoBehaviour</see> is invoking.
  /// </summary>
  [AddComponentMenu("MonoBehaviour/MonoBehaviour: Is Invoking")]
  public sealed class IsInvoking : AbstractMonoBehaviourCondition
  {
    /// <summary>
    /// Serialized field for storing the is enabled.
    /// </summary>
    [SerializeField]
    private bool isEnabled = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // IsInvoking() with no name is true while any Invoke call is pending on this behaviour;
      // isEnabled sets the expected answer.
      return MonoBehaviour ? MonoBehaviour.IsInvoking().Equals( isEnabled ) : base.Validate();
    }
  }
}
