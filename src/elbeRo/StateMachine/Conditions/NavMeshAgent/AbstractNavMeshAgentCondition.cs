using elbeRo.StateMachine.Parameters;

using UnityEngine;
using UnityEngine.AI;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Base class for extending navigation mesh agent conditions.
  /// </summary>
  public abstract class AbstractNavMeshAgentCondition : SerializedCondition
  {
    /// <summary>
    /// Agent field of the condition.
    /// </summary>
    [SerializeField]
    private GameObjectParameter agent = null;

    /// <summary>
    /// Field for storing cached NavMeshAgent component.
    /// </summary>
    private UnityEngine.AI.NavMeshAgent cachedNavMeshAgent;

    /// <summary>
    /// NavMesh Agent instance for the condition.
    /// </summary>
    protected UnityEngine.AI.NavMeshAgent CachedNavMeshAgent
    {
      get
      {
        return cachedNavMeshAgent;
      }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    protected AbstractNavMeshAgentCondition()
    {
    }

    /// <inheritdoc/>
    public override void OnStateEntered()
    {
      base.OnStateEntered();

      if( agent.Value )
      {
        // Looked up once per state entry, not on each Validate call, so an agent added later is
        // seen only after re-entry; a missing component leaves derived conditions false.
        cachedNavMeshAgent = agent.Value.GetComponent<UnityEngine.AI.NavMeshAgent>();
      }
    }
  }
}
