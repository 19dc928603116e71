using UnityEngine;

namespace elbeRo.StateMachine.Conditions.Debugging
{
  /// <summary>
  /// Condition for testing whether <see cref="UnityEngine.Debug.isDebugBuild">Debug.isDebugBuild</see> is enabled.
  /// </summary>
  [AddComponentMenu("Debug/Debug: Is Debug Build")]
  public sealed class IsDebugBuild : SerializedCondition
  {
    /// <summary>
    /// Serialized field for storing the is debug build is hard coded or not.
    /// </summary>
    [SerializeField]
    private bool isDebugBuild = true;

    /// <inheritdoc/>
    public override bool Validate()
    {
      // Debug.isDebugBuild is always true inside the editor, so with isDebugBuild false this
      // passes only in a non-development player build.
      return Debug.isDebugBuild.Equals( isDebugBuild );
    }
  }
}
