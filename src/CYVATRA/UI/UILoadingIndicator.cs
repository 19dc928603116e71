/*
 * Pulses the alpha of the widget on this GameObject while it is enabled, and kills its tweens on
 * disable.
 */
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.UI;

namespace CYVATRA.UI
{
    [AddComponentMenu("CYVATRA/UI/UILoadingIndicator")]
    public sealed class UILoadingIndicator : UIBase
    {
        [SerializeField]
        private float delay;

        private UIWidget widget;

        protected override void Awake()
        {
            base.Awake();

            widget = GetComponent<UIWidget>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (widget)
            {
                widget.alpha = 0f;
            }

            // Starts invisible, waits delay seconds, then fades 0 to 1 over one second and back
            // again, repeating without end because the iteration count is -1 with ping-pong
            // looping.
            Go.to(widget, 1f, new GoTweenConfig().floatProp("alpha", 1f).setDelay(delay).setIterations(-1, GoLoopType.PingPong));
        }
        
        protected override void OnDisable()
        {
            if (widget)
            {
                Go.killAllTweensWithTarget(widget);
            }

            base.OnDisable();
        }
    }
}
