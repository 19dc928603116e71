/*
 * Stretches the sprite by writing the target width and height into the transform's localScale, not
 * the widget size. It then moves the transform so the sprite's pivot lines up with the rect.
 * Margins are added to the rect from GetTargetRect before it is used.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [ExecuteInEditMode, RequireComponent(typeof(UISprite)), AddComponentMenu("")]
    [System.Obsolete("Use UIStretchWidget instead!")]
    public class UIStretchSlicedSprite : AbstractStretchComponent
    {
        public float marginTop;
        public float marginBottom;
        public float marginLeft;
        public float marginRight;
        private UISprite sprite;

        protected override void Awake()
        {
            // base.Awake runs first here, so an Apply started from Awake finds sprite unset; Apply
            // looks it up again below.
            base.Awake();
            sprite = GetComponent<UISprite>();
        }

        protected override void Apply()
        {
            // Get the bounds
            Rect bounds;
            if (!GetTargetRect(out bounds, null))
            {
                return;
            }

            float w2 = bounds.width;
            float h2 = bounds.height;

            bounds.width = w2;
            // Margins are added after GetTargetRect's own padding. marginLeft moves the left edge
            // out, and marginRight only adds width.
            bounds.x -= marginLeft;
            bounds.width += marginRight + marginLeft;

            w2 = bounds.width;

            bounds.height = h2;
            // marginTop lowers y and both vertical margins add height: y 0 and height 100 with
            // marginTop 10 and marginBottom 5 give y -10 and height 115.
            bounds.y -= marginTop;
            bounds.height += marginTop + marginBottom;

            h2 = bounds.height;

            // Uses transform when cachedTransform is not set.
            Transform t = (!cachedTransform) ? transform : cachedTransform;

            if (!sprite)
            {
                sprite = GetComponent<UISprite>();
            }

            // Adjust the widget size to fit
            Vector3 scale = t.localScale;

            if (Style == UIStretch.Style.BasedOnHeight)
            {
                scale.x = h2;
                scale.y = h2;
            }
            else
            {
                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Horizontal)
                {
                    scale.x = w2;
                }

                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Vertical)
                {
                    scale.y = h2;
                }
            }

            // Only set the width and height as new local scale values - we want to scale this transform. Mantain the current scale of objects
            if (t.localScale != scale)
            {
                // Assigned only when it differs, so an unchanged scale does not touch the
                // transform.
                t.localScale = scale;
            }

            // Pivot correction in scaled units: pivotOffset (0.5, 0.5) with scale (200, 100) gives
            // (100, -50), so the position becomes (x - 100, y + 50).
            Vector3 corr = new Vector3(
                sprite.pivotOffset.x * t.localScale.x,
                (sprite.pivotOffset.y - 1) * t.localScale.y,
                0);

            t.localPosition = new Vector3(bounds.x, bounds.y, t.localPosition.z) - corr;
        }
    }
}
