using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Collider
{
  /// <summary>
  /// Base class for extending collider conditions.
  /// </summary>
  public abstract class AbstractColliderCondition : SerializedCondition
  {
    /// <summary>
    /// Collider field of the condition.
    /// If the condition graph is executed via a <see cref="StateMachine.Logic.StateMachineController">StateMachineController</see>, 
    /// this can be left empty, and instead the controller's game object's <see cref="UnityEngine.Collider">collider</see> will be used.
    /// </summary>
    [SerializeField]
    [Parameter( ClassType = typeof( UnityEngine.Collider ) )]
    private ObjectParameter collider = null;

    /// <summary>
    /// Collider instance for the condition.
    /// </summary>
    protected UnityEngine.Collider Collider
    {
      get
      {
        // Any other object type casts to null here, and the derived conditions then return false
        // instead of throwing, so a wrongly typed reference fails quietly.
        return collider.Value as UnityEngine.Collider;
      }
    }
  }
}
