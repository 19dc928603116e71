/*
 * Deactivates its own game object as soon as Awake runs.
 */
using UnityEngine;
using elbeRo.General;

[AddComponentMenu("CYVATRA/General/PointerController")]
public sealed class PointerController : CachedMonoBehaviour
{
    protected override void Awake()
    {
        base.Awake();
        ELBEROTools.SetActive(gameObject, false);
    }
}
