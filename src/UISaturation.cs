/*
 * Marks a widget for per-widget desaturation. When enabled, it registers with the UISaturationRoot
 * on its panel, adding a root if none exists, and unregisters on disable. The root reads
 * Saturation, intended for 0 to 1, when it rebuilds the panel's meshes, and changing the value
 * flags the root to rebuild. A UISaturation on the parent decides IgnoreSaturation recursively.
 * The topmost connected ancestor therefore controls a whole subtree.
 */
using elbeRo.Attributes;
using elbeRo.Extensions;
using elbeRo.General;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public sealed class UISaturation : CachedMonoBehaviour
{
    public UIWidget Widget { get; private set; }

    [HideInInspector]
    public int offset;
    [HideInInspector]
    public int length;

    [SerializeField]
    private bool ignoreSaturation;
    private float lastSaturation = 1.0f;
    private UISaturationRoot saturationRoot;
    private UISaturation parentSaturation;

    [RangeAttribute(0f, 1f), SerializeField, HideIf("ignoreSaturation", true)]
    private float saturation = 1.0f;

    protected override void OnEnable ()
    {
        base.OnEnable ();

        // The parent is looked up only while none is cached, so later reparenting does not change
        // it.
        if (parentSaturation == null && cachedTransform.parent != null)
        {
            parentSaturation = cachedTransform.parent.GetComponent<UISaturation>();
        }
        if (!this.IgnoreSaturation)
        {
            if (!Widget)
            {
                Widget = this.GetComponent<UIWidget>(true);
            }

            // Falls back to searching up the hierarchy when the widget has no panel yet.
            UIPanel panel = !Widget ? null : Widget.panel;
            if (panel == null)
            {
                panel = base.GetComponentInParent<UIPanel>();
            }

            // Without any panel the component stays unregistered and has no visible effect.
            if (panel != null)
            {
                if (!saturationRoot)
                {
                    saturationRoot = panel.GetComponent<UISaturationRoot>();
                    if (saturationRoot == null)
                    {
                        saturationRoot = panel.gameObject.AddComponent<UISaturationRoot>();
                    }
                }
                saturationRoot.AddWidget(this);
            }
        }
    }

    public float Saturation
    {
        get
        {
            return saturation;
        }
        set
        {
            // Only a real change flags the root. A value set before registration is just stored
            // and read on the root's next rebuild.
            if (saturation != value && this.saturationRoot != null)
            {
                this.saturationRoot.NeedsUpdate = true;
            }
            saturation = value;
        }
    }

    public bool IgnoreSaturation
    {
        get 
        {
            if (parentSaturation) 
            {
                return parentSaturation.IgnoreSaturation;
            }
            return ignoreSaturation;
        }
        set
        {
            ignoreSaturation = value;
        }
    }
    
    private void OnDisable()
    {
        if (saturationRoot)
        {
            saturationRoot.RemoveWidget(this);
        }
    }

    private void OnReturnedToPool()
    {
        // Clearing the cached root lets the next OnEnable find the root of whatever panel the
        // object lands under.
        this.saturationRoot = null;
    }
}
