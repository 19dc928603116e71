/*
 * Outside debug builds, visible is forced to false before the base class applies it.
 */
using UnityEngine;

[AddComponentMenu("CYVATRA/UI/UIDebugVisibility")]
public sealed class UIDebugVisibility : UIVisibility {
    protected override void OnEnable() {
        visible = Debug.isDebugBuild && visible;
        base.OnEnable();
    }
}
