/*
 * Records when a pointer starts and ends interaction with this object, using real time so pauses
 * and time scale do not affect the timestamps. While started, its renderer is tinted translucent
 * green, otherwise translucent red. Enabling the object clears the state and assigns its handlers
 * on the object's UGUI event listener. Because they are assigned rather than added, re-enabling
 * does not stack duplicate handlers. The flags latch until Reset is called, and any later event of
 * the same kind overwrites its timestamp.
 */
using elbeRo;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Input;
using elbeRo.UI.UGUI;
using UnityEngine;
using UnityEngine.EventSystems;

public sealed class TriggerIndicator : CachedMonoBehaviour
{
    public bool IsStartTriggered
    {
        get
        {
            return isStartTriggered;
        }
        private set 
        {
            isStartTriggered = value;
            // The renderer may still be missing when Reset runs early, such as when Unity calls
            // Reset in the editor, so the tint is only applied if it exists.
            if(cachedRenderer)
                cachedRenderer.material.color = (isStartTriggered) ? new Color(0, 1, 0, 0.25f) : new Color(1, 0, 0, 0.25f);
        }
    }

    /// <summary>
    /// Set by either pointer exit or pointer up, whichever comes, and cleared only by Reset.
    /// </summary>
    public bool IsEndTriggered { get; private set; }
    public float TimeStartTriggered { get; private set; }
    public float TimeEndTriggered { get; private set; }

    private bool isStartTriggered;
    private Renderer cachedRenderer;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (cachedRenderer == null)
            cachedRenderer = GetComponent<Renderer>();

        Reset();

        var eventListener = UGUIEventListener.Get(cachedGameObject);

        eventListener.onPointerEnter =
            new UGUIEventListener.VoidDelegate(HandlePointerEnter);
        eventListener.onPointerExit =
            new UGUIEventListener.VoidDelegate(HandlePointerExit);
        eventListener.onPointerDown =
            new UGUIEventListener.VoidDelegate(HandlePointerDown);
        eventListener.onPointerUp =
            new UGUIEventListener.VoidDelegate(HandlePointerup);
    }
    void OnDrawGizmos()
    {
        if (cachedTransform)
        {
            // Gizmo colours differ from the material tint: red when started, blue otherwise.
            Gizmos.color = (IsStartTriggered) ? Color.red : Color.blue;
            Gizmos.DrawSphere(cachedTransform.position, 1);
        }
    }

    public void Reset()
    {
        this.IsStartTriggered = false;
        this.IsEndTriggered = false;
        this.TimeStartTriggered = 0;
        this.TimeEndTriggered = 0;
    }

    /// <summary>
    /// A press always starts the trigger, whereas entering only does so when InputHelper reports
    /// input available.
    /// </summary>
    private void HandlePointerDown(GameObject go)
    {
        IsStartTriggered = true;
        TimeStartTriggered = Time.realtimeSinceStartup;
    }
    private void HandlePointerEnter(GameObject go)
    {
        if (InputHelper.IsInputAvailable())
        {
            IsStartTriggered = true;
            TimeStartTriggered = Time.realtimeSinceStartup;
        }
    }
    private void HandlePointerExit(GameObject go)
    {
        IsEndTriggered = true;
        TimeEndTriggered = Time.realtimeSinceStartup;
    }
    private void HandlePointerup(GameObject go)
    {
        IsEndTriggered = true;
        TimeEndTriggered = Time.realtimeSinceStartup;
    }
}
