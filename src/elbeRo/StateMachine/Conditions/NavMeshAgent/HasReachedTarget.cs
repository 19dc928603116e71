using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> has reached its stopping distance.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Reached Target")]
  public sealed class HasReachedTarget : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing whether or not the destination is equal or not.
    /// </summary>
    [SerializeField]
    private bool equals = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // With remainingDistance 0.4 and stoppingDistance 0.5 the comparison is true; because equals
      // defaults to true, the default passes once the agent is within its stopping distance.
      return CachedNavMeshAgent && (CachedNavMeshAgent.remainingDistance <= CachedNavMeshAgent.stoppingDistance) == equals;
    }
  }
}
