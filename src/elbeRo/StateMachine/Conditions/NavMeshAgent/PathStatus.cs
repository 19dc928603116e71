using UnityEngine;
using UnityEngine.AI;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a path in <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> has status.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Path Status")]
  public sealed class PathStatus : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the path status.
    /// </summary>
    [SerializeField]
    private NavMeshPathStatus pathStatus;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // An unset pathStatus holds the enum's zero value, PathComplete; with no cached agent this
      // is always false.
      return CachedNavMeshAgent && CachedNavMeshAgent.pathStatus.Equals( pathStatus );
    }
  }
}
