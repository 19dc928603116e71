/*
 * Sets the size and position of the UIWidget on this object through SetRect, using the target rect
 * measured relative to the parent transform. ApplyStretch gives outside code access to the
 * protected Apply.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [AddComponentMenu("elbeRo/UI/Stretching/Stretch Widget")]
    [ExecuteInEditMode]
    public class UIStretchWidget : AbstractStretchComponent
    {
        private UIWidget widget;

        public void ApplyStretch()
        {
            Apply();
        }

        protected override void Apply()
        {
            // Get the bounds
            Rect bounds;
            // The parent is passed so a container's bounds are measured in the space the widget's
            // rect is set in; the other sources ignore it.
            if (!GetTargetRect(out bounds, transform.parent))
            {
                return;
            }

            if (!widget)
            {
                // Fetched on first use because this class adds no Awake override.
                widget = GetComponent<UIWidget>();
            }

            // Starts from the widget's current size around its localCenter, so a size that Style
            // does not change keeps its current value.
            var widgetwithboundes = new Rect
            {
                width = widget.width,
                height = widget.height,
                center = widget.localCenter
            };

            // Starts at the target centre, so even an axis that Style does not stretch is centred
            // on the target; only its size is kept.
            Vector2 widgetcenter = bounds.center;

            if (Style == UIStretch.Style.BasedOnHeight)
            {
                widgetwithboundes.height = bounds.height;
                widgetwithboundes.width = bounds.height;
                widgetcenter = bounds.center;
            }
            else
            {
                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Horizontal)
                {
                    widgetcenter.x = bounds.center.x;
                    widgetwithboundes.width = bounds.width;
                }

                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Vertical)
                {
                    widgetcenter.y = bounds.center.y;
                    widgetwithboundes.height = bounds.height;
                }
            }

            // Setting center moves x and y and keeps width and height, so x,y become the
            // bottom-left corner given to SetRect.
            widgetwithboundes.center = widgetcenter;

            // we only set the width and height as new local scale values since we just want to scale this transform. Mantain the current scale of objects.
            if (widget)
            {
                widget.SetRect(widgetwithboundes.x, widgetwithboundes.y, widgetwithboundes.width, widgetwithboundes.height);
            }
        }
    }
}
