/*
 * Reacts to taps on its object by broadcasting a named message to a target object, with a set
 * probability.
 */
using System;
using elbeRo.UI.UGUI;
using UnityEngine;
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Input;

[AddComponentMenu("EvdaTia/Input/TabReaction")]
public sealed class TabReaction : CachedMonoBehaviour
{
    /// <summary>
    /// The target.
    /// </summary>
    [SerializeField]
    private GameObject target;

    /// <summary>
    /// The callback.
    /// </summary>
    [SerializeField]
    private string callback;

    /// <summary>
    /// The probability for activation.
    /// </summary>
    [SerializeField]
    private float propability;

    protected override void Awake()
    {
        base.Awake();
        // Objects outside the UI layer get a pointer-click listener through UGUIEventListener;
        // objects on that layer get no listener here.
        if (cachedGameObject.layer != LayerMask.NameToLayer("UI"))
        {
            UGUIEventListener listener = UGUIEventListener.Get(gameObject);
            listener.onPointerClick += HandleTap;
        }
    }

    private void OnClick()
    {
        // Forwards to HandleTap with this object.
        HandleTap(cachedGameObject);
    }

    private void HandleTap(GameObject go = null)
    {
        // Taps made while the UI camera hovers an object whose name contains backdrop, in any
        // letter case, are ignored.
        if (UICamera.hoveredObject && UICamera.hoveredObject.name.ContainsIgnoreCase("backdrop"))
        {
            return;
        }

        // Random.value lies between 0 and 1, so a probability of 0 never fires and 0.25 fires on
        // about one tap in four; the message reaches target and its children and needs no
        // receiver.
        if (target != null && string.IsNullOrEmpty(callback) == false && UnityEngine.Random.value < propability)
        {
            target.BroadcastMessage(callback, SendMessageOptions.DontRequireReceiver);
        }
    }
}
