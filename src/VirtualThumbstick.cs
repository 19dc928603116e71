using System.Collections.Generic;
using elbeRo.Input;
using UnityEngine;

/// <summary>
/// An on-screen stick. A finger that touches down on the stick's rect takes it; while it is held
/// the stick follows the finger up to maxDistance pixels from its rest point, and position holds
/// the deflection (length up to 1). Lifting the finger puts the stick back. Subclasses draw it.
/// </summary>
public abstract class VirtualThumbstick : MonoBehaviour
{
    private static readonly List<VirtualThumbstick> enabledJoysticks = new List<VirtualThumbstick>();

    /// <summary>
    /// The enabled sticks, in the order they were enabled. Valid while enumeratedJoysticks is set.
    /// </summary>
    public static VirtualThumbstick[] joysticks = new VirtualThumbstick[0];

    /// <summary>
    /// Set once the enabled sticks have been gathered into joysticks.
    /// </summary>
    public static bool enumeratedJoysticks;

    /// <summary>
    /// The deflection: zero at rest, length 1 at maxDistance.
    /// </summary>
    [System.NonSerialized]
    public Vector2 position;

    [SerializeField]
    private float maxDistance = 100f;

    [SerializeField]
    private float idleAlpha = 0.5f;

    [SerializeField]
    private float activeAlpha = 1f;

    private int fingerId = -1;
    private Vector2 restPosition;

    protected abstract void SetStickAlpha(float alpha);

    /// <summary>
    /// The stick's centre in screen pixels.
    /// </summary>
    protected abstract Vector3 GetStickPosition();

    /// <summary>
    /// Moves the stick's centre to the screen point.
    /// </summary>
    protected abstract void SetStickPosition(Vector2 position);

    /// <summary>
    /// The area in screen pixels where a touch takes the stick.
    /// </summary>
    protected abstract Rect GetStickRect();

    protected virtual void OnEnable()
    {
        enabledJoysticks.Add(this);
        Enumerate();
    }

    protected virtual void OnDisable()
    {
        Release();
        enabledJoysticks.Remove(this);
        Enumerate();
    }

    protected virtual void Start()
    {
        SetStickAlpha(idleAlpha);
    }

    protected virtual void Update()
    {
        List<Touch> touches = InputHelper.GetTouches();

        if (fingerId < 0)
        {
            for (int i = 0; i < touches.Count; i++)
            {
                if (touches[i].phase == TouchPhase.Began && GetStickRect().Contains(touches[i].position))
                {
                    fingerId = touches[i].fingerId;
                    restPosition = GetStickPosition();
                    SetStickAlpha(activeAlpha);
                    break;
                }
            }
        }

        if (fingerId < 0)
        {
            return;
        }

        int index = touches.FindIndex(t => t.fingerId == fingerId);
        if (index < 0 || touches[index].phase == TouchPhase.Ended || touches[index].phase == TouchPhase.Canceled)
        {
            Release();
            return;
        }

        Vector2 offset = Vector2.ClampMagnitude(touches[index].position - restPosition, maxDistance);
        position = maxDistance > 0f ? offset / maxDistance : Vector2.zero;
        SetStickPosition(restPosition + offset);
    }

    private void Release()
    {
        if (fingerId < 0)
        {
            return;
        }

        fingerId = -1;
        position = Vector2.zero;
        SetStickPosition(restPosition);
        SetStickAlpha(idleAlpha);
    }

    private static void Enumerate()
    {
        joysticks = enabledJoysticks.ToArray();
        enumeratedJoysticks = true;
    }
}
