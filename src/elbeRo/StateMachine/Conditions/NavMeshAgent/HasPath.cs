using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> has path.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Has Path")]
  public sealed class HasPath : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the has path.
    /// </summary>
    [SerializeField]
    private bool hasPath = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // False with no cached agent, whatever hasPath holds; hasPath false matches only an existing
      // agent without a path.
      return CachedNavMeshAgent && CachedNavMeshAgent.hasPath.Equals( hasPath );
    }
  }
}
