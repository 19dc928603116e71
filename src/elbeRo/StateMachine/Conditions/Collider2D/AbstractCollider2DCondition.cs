using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Collider2D
{
  /// <summary>
  /// Base class for extending 2D collider conditions.
  /// </summary>
  public abstract class AbstractCollider2DCondition : SerializedCondition
  {
    /// <summary>
    /// Collider 2D field of the condition.
    /// If the condition graph is executed via a <see cref="StateMachine.Logic.StateMachineController">StateMachineController</see>, 
    /// this can be left empty, and instead the controller's game object's <see cref="UnityEngine.Collider2D">collider</see> will be used.
    /// </summary>
    [SerializeField]
    [Parameter( ClassType = typeof( UnityEngine.Collider2D ) )]
    private ObjectParameter collider = null;

    /// <summary>
    /// Collider 2D instance for the condition.
    /// </summary>
    protected UnityEngine.Collider2D Collider2D
    {
      get
      {
        // Any object that is not a 2D collider casts to null here, and the derived conditions then
        // return false instead of throwing, so a wrongly typed reference fails quietly.
        return collider.Value as UnityEngine.Collider2D;
      }
    }
  }
}
