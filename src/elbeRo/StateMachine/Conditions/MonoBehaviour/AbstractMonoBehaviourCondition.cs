using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.MonoBehaviour
{
  /// <summary>
  /// Base class for extending MonoBehavior conditions.
  /// </summary>
  public abstract class AbstractMonoBehaviourCondition : SerializedCondition
  {
    /// <summary>
    /// MonoBehaviour field of the condition.
    /// </summary>
    [SerializeField]
    private ObjectParameter monoBheaviour = null;

    /// <summary>
    /// MonoBehaviour instance for the condition.
    /// </summary>
    protected UnityEngine.MonoBehaviour MonoBehaviour
    {
      get
      {
        // Any object that is not a MonoBehaviour casts to null here, and the derived conditions
        // then fall back to base.Validate().
        return monoBheaviour.Value as UnityEngine.MonoBehaviour;
      }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    protected AbstractMonoBehaviourCondition()
    {
    }
  }
}
