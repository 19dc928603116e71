// Stand-in for NGUI's UIStretch (its Style of stretching, which the game's own stretch components
// use) and UIAnchor (the camera it places an object by).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
        BasedOnHeight
    }
}

public class UIAnchor : MonoBehaviour
{
    public Camera uiCamera;
}
