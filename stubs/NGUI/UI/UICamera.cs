// Stand-in for NGUI's UICamera: the camera that sends touches to UI objects as messages. There is
// no screen to touch here: the start program calls Tap (or BeginDrag, MoveDrag, EndDrag) with the touched object, and it
// gets the messages a finger's touch would send it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller
    }

    /// <summary>The touch being handled.</summary>
    public class MouseOrTouch
    {
        /// <summary>The object under the touch.</summary>
        public GameObject current;
        /// <summary>The object the touch went down on.</summary>
        public GameObject pressed;
        /// <summary>The object being dragged (a drag-drop item may hand it to a copy of itself).</summary>
        public GameObject dragged;
        public Vector2 delta;
    }

    private static readonly List<UICamera> s_Cameras = new List<UICamera>();
    private static Camera s_LastCamera;

    /// <summary>The object under the touch during a touch's messages; none otherwise.</summary>
    public static GameObject hoveredObject;

    /// <summary>The touch whose messages are being sent; null between touches.</summary>
    public static MouseOrTouch currentTouch;

    /// <summary>The UI camera handling the current touch.</summary>
    public static UICamera current;

    public static ControlScheme currentScheme = ControlScheme.Touch;

    private Camera mCam;

    public Camera cachedCamera { get { if (mCam == null) mCam = GetComponent<Camera>(); return mCam; } }

    /// <summary>The camera of the last touch, else the first UI camera.</summary>
    public static Camera currentCamera { get { return s_LastCamera != null ? s_LastCamera : mainCamera; } }

    public static Camera mainCamera
    {
        get
        {
            UICamera cam = s_Cameras.Count > 0 ? s_Cameras[0] : FindObjectOfType<UICamera>();
            return cam != null ? cam.cachedCamera : null;
        }
    }

    public static bool IsHighlighted(GameObject go) { return go != null && hoveredObject == go; }

    /// <summary>The enabled UI camera whose camera sees the layer.</summary>
    public static UICamera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        foreach (var cam in s_Cameras)
        {
            Camera c = cam.cachedCamera;
            if (c != null && (c.cullingMask & mask) != 0) return cam;
        }
        return null;
    }

    /// <summary>
    /// Taps the object as a finger would: it gets OnPress(true), OnPress(false), then OnClick
    /// (SendMessage to all its scripts, no receiver needed), with hoveredObject and currentTouch
    /// pointing at it meanwhile. An inactive object, or one whose collider is off, cannot be
    /// touched: false, and nothing is sent. As NGUI's raycast takes the topmost collider, a UI
    /// collider of higher raycast depth covering the object (an open dialog's full-screen
    /// blocker over the menu under it) gets the tap instead.
    /// </summary>
    public static bool Tap(GameObject go)
    {
        if (!CanTouch(go)) return false;
        go = Topmost(go);
        BeginTouch(go);
        try
        {
            Notify(go, "OnPress", true);
            Notify(go, "OnPress", false);
            Notify(go, "OnClick", null);
        }
        finally
        {
            EndTouch();
        }
        return true;
    }

    private static MouseOrTouch s_Drag;

    /// <summary>The object the running drag moves (a drag-drop item may have handed it to a copy).</summary>
    public static GameObject draggedObject { get { return s_Drag != null ? s_Drag.dragged : null; } }

    /// <summary>Puts a finger down on the object and starts dragging it (frames may run before
    /// it moves and lets go); false when the object cannot be touched.</summary>
    public static bool BeginDrag(GameObject go)
    {
        if (!CanTouch(go)) return false;
        BeginTouch(go);
        try
        {
            Notify(go, "OnPress", true);
            currentTouch.dragged = go;
            Notify(go, "OnDragStart", null);
            s_Drag = currentTouch;
        }
        finally
        {
            EndTouch();
        }
        return true;
    }

    /// <summary>Moves the finger of the drag by delta (UI units).</summary>
    public static void MoveDrag(Vector2 delta)
    {
        if (s_Drag == null) return;
        ResumeTouch();
        try
        {
            currentTouch.delta = delta;
            Notify(currentTouch.dragged, "OnDrag", delta);
        }
        finally
        {
            EndTouch();
        }
    }

    /// <summary>Lifts the finger of the drag over the surface (or nothing).</summary>
    public static void EndDrag(GameObject surface = null)
    {
        if (s_Drag == null) return;
        ResumeTouch();
        try
        {
            GameObject dragged = currentTouch.dragged;
            if (surface != null)
            {
                hoveredObject = surface;
                currentTouch.current = surface;
                Notify(surface, "OnDragOver", dragged);
                Notify(surface, "OnDrop", dragged);
            }
            Notify(dragged, "OnDragEnd", null);
            Notify(currentTouch.pressed, "OnPress", false);
        }
        finally
        {
            s_Drag = null;
            EndTouch();
        }
    }

    private static void ResumeTouch()
    {
        currentTouch = s_Drag;
        hoveredObject = s_Drag.current;
        current = FindCameraForLayer(s_Drag.pressed != null ? s_Drag.pressed.layer : 0);
    }

    private static bool CanTouch(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return false;
        Collider c = go.GetComponent<Collider>();
        return c == null || c.enabled;
    }

    /// <summary>
    /// Of the enabled colliders below a panel whose box holds the UI object's box and is larger
    /// (so that wherever on the object the finger lands, it lands on them too), the one of highest
    /// raycast depth if above the object's own; else the object. A box the same as the object's
    /// tells nothing: controls the start program does not place share the root's centre.
    /// </summary>
    private static GameObject Topmost(GameObject go)
    {
        if (NGUITools.FindInParents<UIPanel>(go) == null) return go;
        Collider own = go.GetComponent<Collider>();
        Bounds at = own != null ? own.bounds : new Bounds(go.transform.position, Vector3.zero);
        int depth = RaycastDepth(go);
        foreach (Collider c in FindObjectsOfType<Collider>())
        {
            Bounds b = c.bounds;
            if (c.enabled && NGUITools.FindInParents<UIPanel>(c.gameObject) != null
                && b.min.x <= at.min.x && b.min.y <= at.min.y && b.max.x >= at.max.x && b.max.y >= at.max.y && (b.size.x > at.size.x || b.size.y > at.size.y)
                && RaycastDepth(c.gameObject) > depth)
            {
                go = c.gameObject;
                depth = RaycastDepth(go);
            }
        }
        return go;
    }

    /// <summary>As NGUITools.CalculateRaycastDepth: the object's widget's depth plus its panel's
    /// depth times 1000, else the lowest of the enabled widgets below it, else 0.</summary>
    private static int RaycastDepth(GameObject go)
    {
        UIWidget w = go.GetComponent<UIWidget>();
        if (w != null) return w.depth + (w.panel != null ? w.panel.depth * 1000 : 0);
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
        if (widgets.Length == 0) return 0;
        int depth = int.MaxValue;
        foreach (UIWidget child in widgets)
            if (child.enabled) depth = Mathf.Min(depth, RaycastDepth(child.gameObject));
        return depth;
    }

    private static void BeginTouch(GameObject go)
    {
        current = FindCameraForLayer(go.layer);
        if (current == null && s_Cameras.Count > 0) current = s_Cameras[0];
        if (current != null) s_LastCamera = current.cachedCamera;
        currentTouch = new MouseOrTouch { current = go, pressed = go };
        hoveredObject = go;
    }

    private static void EndTouch()
    {
        currentTouch = null;
        hoveredObject = null;
        current = null;
    }

    private static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    private void OnEnable()
    {
        s_Cameras.Add(this);
    }

    private void OnDisable()
    {
        s_Cameras.Remove(this);
    }
}
