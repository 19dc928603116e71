using UnityEngine;

namespace elbeRo.StateMachine.Conditions.MonoBehaviour
{
  /// <summary>
  /// Condition for testing whether a method in <see cref="UnityEngine.MonoBehaviour">MonoBehaviour</see> is invoking.
  /// </summary>
  [AddComponentMenu("MonoBehaviour/MonoBehaviour: Is Invoking Method")]
  public sealed class IsInvokingMethod : AbstractMonoBehaviourCondition
  {
    /// <summary>
    /// Serialized field for storing the method name.
    /// </summary>
    [SerializeField]
    private string methodName = null;

    /// <summary>
    /// Serialized field for storing the is invoking.
    /// </summary>
    [SerializeField]
    private bool isInvoking = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // Only pending Invoke calls with this method name on this behaviour count; the same name
      // scheduled on another behaviour does not.
      return MonoBehaviour ? MonoBehaviour.IsInvoking( methodName ).Equals( isInvoking ) : base.Validate();
    }
  }
}
