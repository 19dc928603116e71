using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> is path pending.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Is Path Pending")]
  public sealed class IsPathPending : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the is path pending status.
    /// </summary>
    [SerializeField]
    private bool pathPending = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // pathPending stays true for the frames a requested path is still being computed; with no
      // cached agent this is false.
      return CachedNavMeshAgent && CachedNavMeshAgent.pathPending.Equals( pathPending );
    }
  }
}
