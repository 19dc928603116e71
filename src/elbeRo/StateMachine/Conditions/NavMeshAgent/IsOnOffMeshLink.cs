using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> is on off mesh link.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Is On OffMeshLink")]
  public sealed class IsOnOffMeshLink : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the is on off mesh link.
    /// </summary>
    [SerializeField]
    private bool isOnOffMeshLink = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // False with no cached agent, whatever isOnOffMeshLink holds; false here matches only an
      // existing agent not on a link.
      return CachedNavMeshAgent && CachedNavMeshAgent.isOnOffMeshLink.Equals( isOnOffMeshLink );
    }
  }
}
