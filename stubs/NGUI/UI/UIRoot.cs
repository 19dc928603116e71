// Stand-in for NGUI's UIRoot: the top of a UI hierarchy, with the height in UI units that the
// screen shows, and Broadcast to everything under the roots.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    private static readonly List<UIRoot> s_Roots = new List<UIRoot>();

    /// <summary>The screen's height in UI units.</summary>
    public int manualHeight = 720;

    public int activeHeight { get { return manualHeight; } }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return (float)activeHeight / Mathf.Max(2, Screen.height); } }

    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(go);
        return root != null ? root.pixelSizeAdjustment : 1f;
    }

    /// <summary>Sends the message to every active object under every enabled root; no receiver needed.</summary>
    public static void Broadcast(string funcName)
    {
        foreach (var root in s_Roots.ToArray())
            if (root != null) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }

    public static void Broadcast(string funcName, object param)
    {
        foreach (var root in s_Roots.ToArray())
            if (root != null) root.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }

    private void OnEnable()
    {
        s_Roots.Add(this);
    }

    private void OnDisable()
    {
        s_Roots.Remove(this);
    }
}
