/*
 * Turns the child marked with LookAtSource toward target each frame. It blends halfway from the
 * current rotation toward the look rotation, multiplied by an Euler offset, so the turn settles
 * over several frames.
 */
using UnityEngine;

/// <summary>
/// Script that implement a lookAt function for a gameobject
/// </summary>
[AddComponentMenu("EvdaTia/General/LookAtObject")]
public sealed class LookAtObject : elbeRo.General.CachedMonoBehaviour
{
    public GameObject target;
    public Vector3 additionalRotation;

    private Transform source;

    public Vector3 upVector = Vector3.up;

    private void Start()
    {
        // Looked up once in Start. GetComponentInChildren also finds a LookAtSource on this object
        // itself.
        LookAtSource sourceObj = GetComponentInChildren<LookAtSource>();
        if (sourceObj)
            source = sourceObj.gameObject.transform;
    }

    private void LateUpdate()
    {
        if (source && target)
        {
            var dir = target.transform.position - source.position;
            // The 0.5 factor is applied per frame, so how fast the rotation settles depends on the
            // frame rate.
            source.rotation = Quaternion.Slerp(source.rotation, Quaternion.LookRotation(dir.normalized, upVector) * Quaternion.Euler(additionalRotation), 0.5f);
        }
    }
}
