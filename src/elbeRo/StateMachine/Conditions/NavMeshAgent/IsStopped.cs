using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> is stopped.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Is Stopped")]
  public sealed class IsStopped : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the is stopped.
    /// </summary>
    [SerializeField]
    private bool isStopped = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // False with no cached agent, whatever isStopped holds; false here matches only an existing
      // agent that is moving.
      return CachedNavMeshAgent && CachedNavMeshAgent.isStopped.Equals( isStopped );
    }
  }
}
