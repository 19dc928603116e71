// Stand-in for NGUI's NGUITools: the helpers the game calls for activation, parent lookups,
// cameras, children, sounds and refreshing widgets.
using UnityEngine;

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    /// <summary>The first T on the object or above it, active or not.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>The camera that sees the layer: a UI camera's first, else any enabled camera's.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        UICamera uiCam = UICamera.FindCameraForLayer(layer);
        if (uiCam != null && uiCam.cachedCamera != null) return uiCam.cachedCamera;
        int mask = 1 << layer;
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
            if (cam.enabled && (cam.cullingMask & mask) != 0) return cam;
        return null;
    }

    /// <summary>Destroys every child (at the end of the frame, as Destroy does).</summary>
    public static void DestroyChildren(Transform t)
    {
        if (t == null) return;
        for (int i = t.childCount - 1; i >= 0; i--) Object.Destroy(t.GetChild(i).gameObject);
    }

    /// <summary>There is no audio output here: the sound is not played.</summary>
    public static void PlaySound(AudioClip clip, float volume, float pitch)
    {
    }

    /// <summary>Makes the widgets under the object find their panel again (after a panel was added or removed).</summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        if (go == null) return;
        foreach (var w in go.GetComponentsInChildren<UIWidget>(true)) w.ParentHasChanged();
    }

    /// <summary>Refills at once the geometry of the panels holding the object and under it.</summary>
    public static void ImmediatelyCreateDrawCalls(GameObject go)
    {
        if (go == null) return;
        UIPanel parent = FindInParents<UIPanel>(go);
        if (parent != null) parent.Refresh();
        foreach (var p in go.GetComponentsInChildren<UIPanel>(true)) p.Refresh();
    }
}
