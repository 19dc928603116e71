using UnityEngine;

namespace elbeRo.StateMachine.Conditions.NavMeshAgent
{
  /// <summary>
  /// Condition for testing whether a <see cref="UnityEngine.AI.NavMeshAgent">NavMeshAgent</see> is on navigation mesh.
  /// </summary>
  [AddComponentMenu("NavMeshAgent/NavMeshAgent: Is On NavMesh")]
  public sealed class IsOnNavMesh : AbstractNavMeshAgentCondition
  {
    /// <summary>
    /// Serialized field for storing the is on navigation mesh.
    /// </summary>
    [SerializeField]
    private bool isOnNavMesh = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // False with no cached agent, whatever isOnNavMesh holds; false here matches only an
      // existing agent that is off the mesh.
      return CachedNavMeshAgent && CachedNavMeshAgent.isOnNavMesh.Equals( isOnNavMesh );
    }
  }
}
