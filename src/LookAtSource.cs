using UnityEngine;

/// <summary>
/// Identify a source for the LookAtObject component
/// </summary>
[AddComponentMenu("EvdaTia/General/LookAtSource")]
public sealed class LookAtSource : MonoBehaviour
{

}
