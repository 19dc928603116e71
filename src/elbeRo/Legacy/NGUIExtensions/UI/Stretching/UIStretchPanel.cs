/*
 * Fits the clip region of this object's UIPanel to the rect from GetTargetRect, setting its centre
 * and size by Style. Axes that Style does not select keep their current clip values.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIPanel))]
    [AddComponentMenu("elbeRo/UI/UIStretchPanel")]
    public class UIStretchPanel : AbstractStretchComponent
    {
        UIPanel panel;

        protected override void Awake()
        {
            panel = GetComponent<UIPanel>();
            base.Awake();
        }

        protected override void Apply()
        {
            // Get the bounds
            Rect bounds;
            if (!GetTargetRect(out bounds))
            {
                return;
            }

            // Adjust the widget size to fit
            Vector4 bcr = panel.baseClipRegion;
            // baseClipRegion holds the centre in x,y and the size in z,w.
            Vector2 clipSize = new Vector2(bcr.z, bcr.w);
            Vector2 clipCenter = new Vector2(bcr.x, bcr.y);

            float w = bounds.width;
            float h = bounds.height;
            if (Style == UIStretch.Style.BasedOnHeight)
            {
                // BasedOnHeight makes a square clip area of side height: a 300x100 rect gives
                // 100x100, centred on the rect.
                clipSize.x = h;
                clipSize.y = h;
                clipCenter.x = bounds.center.x;
                clipCenter.y = bounds.center.y;
            }
            else
            {
                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Horizontal)
                {
                    clipSize.x = w;
                    clipCenter.x = bounds.center.x;
                }

                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Vertical)
                {
                    clipSize.y = h;
                    clipCenter.y = bounds.center.y;
                }
            }

            // Rebuilt in the same centre-and-size layout that was read above.
            panel.baseClipRegion = new Vector4(clipCenter.x, clipCenter.y, clipSize.x, clipSize.y);
        }
    }
}
