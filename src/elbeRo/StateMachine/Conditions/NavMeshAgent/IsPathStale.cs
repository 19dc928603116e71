using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a path in <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> is stale.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Is Path Stale")]
  public sealed class IsPathStale : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the is path stale.
    /// </summary>
    [SerializeField]
    private bool isPathStale = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // False with no cached agent, whatever isPathStale holds; false here matches only an
      // existing agent with a current path.
      return CachedNavMeshAgent && CachedNavMeshAgent.isPathStale.Equals( isPathStale );
    }
  }
}
