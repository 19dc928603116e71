using elbeRo.StateMachine.Parameters;

using UnityEngine;

namespace elbeRo.StateMachine.Conditions.GameObject
{
  /// <summary>
  /// Base class for extending game object conditions.
  /// </summary>
  public abstract class AbstractGameObjectCondition : SerializedCondition
  {
    /// <summary>
    /// Game object field of the condition.
    /// If the condition graph is executed via a <see cref="StateMachine.Logic.StateMachineController">StateMachineController</see>, 
    /// this can be left empty, and instead the controller's <see cref="UnityEngine.GameObject">Game Object</see> will be used.
    /// </summary>
    [SerializeField]
    private GameObjectParameter gameObject = null;

    /// <summary>
    /// Game object instance for the condition.
    /// </summary>
    protected UnityEngine.GameObject GameObject
    {
      get
      {
        // Returned as stored; the derived conditions test it with Unity's boolean conversion, so
        // an empty or destroyed object makes them skip subscribing and stay false.
        return gameObject.Value;
      }
    }
  }
}
