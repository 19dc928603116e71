// Stands in for Prime31's TouchKit: keeps the gesture recognizers and feeds them the taps that the
// start program reports through TouchKit.Tap (a tap at a screen position). While the instance is
// disabled, taps are ignored.
using System.Collections.Generic;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
    private static TouchKit s_Instance;
    private static readonly List<TKTapRecognizer> s_Recognizers = new List<TKTapRecognizer>();

    /// <summary>The TouchKit object, made on first use and kept across scenes.</summary>
    public static TouchKit instance
    {
        get
        {
            if (s_Instance == null)
            {
                var go = new GameObject("TouchKit");
                DontDestroyOnLoad(go);
                s_Instance = go.AddComponent<TouchKit>();
            }
            return s_Instance;
        }
    }

    public static void addGestureRecognizer(TKTapRecognizer recognizer)
    {
        if (recognizer != null && !s_Recognizers.Contains(recognizer)) s_Recognizers.Add(recognizer);
    }

    public static void removeGestureRecognizer(TKTapRecognizer recognizer)
    {
        s_Recognizers.Remove(recognizer);
    }

    /// <summary>The host's way in: the player tapped the screen at this position (pixels, origin bottom left).</summary>
    public static void Tap(Vector2 screenPosition)
    {
        if (!instance.enabled) return;
        foreach (var recognizer in s_Recognizers.ToArray()) recognizer.Tap(screenPosition);
    }
}
