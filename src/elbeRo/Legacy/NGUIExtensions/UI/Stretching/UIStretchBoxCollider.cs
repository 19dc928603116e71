/*
 * Sizes and centres the BoxCollider on this object to the rect from GetTargetRect, following
 * Style; the collider's z size and z centre are kept.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [AddComponentMenu("elbeRo/UI/UIStretchBoxCollider")]
    [RequireComponent(typeof(BoxCollider))]
    public class UIStretchBoxCollider : AbstractStretchComponent
    {
        private BoxCollider boxCollider;

        protected override void Awake()
        {
            // Fetched before base.Awake because base.Awake may call Apply when the Awake flag is
            // set.
            boxCollider = (BoxCollider) GetComponent<Collider>();

            base.Awake();
        }

        [ContextMenu("Apply")]
        protected override void Apply()
        {
            // Get the bounds
            Rect bounds;
            if (!GetTargetRect(out bounds))
            {
                return;
            }

            Vector3 boxcolliderSize = boxCollider.size;
            Vector3 boxcolliderCenter = boxCollider.center;

            float w = bounds.width;
            float h = bounds.height;
            // Square with a side equal to the height, centred on the rect: a 300x100 rect gives a
            // 100x100 box.
            if (Style == UIStretch.Style.BasedOnHeight)
            {
                boxcolliderSize.x = h;
                boxcolliderSize.y = h;
                boxcolliderCenter.x = bounds.center.x;
                boxcolliderCenter.y = bounds.center.y;
            }
            else
            {
                // Horizontal changes only the x size and centre, and Vertical changes only y; any
                // other style value leaves both axes as they were.
                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Horizontal)
                {
                    boxcolliderSize.x = w;
                    boxcolliderCenter.x = bounds.center.x;
                }

                if (Style == UIStretch.Style.Both || Style == UIStretch.Style.Vertical)
                {
                    boxcolliderSize.y = h;
                    boxcolliderCenter.y = bounds.center.y;
                }
            }

            // Only set the width and height as new local scale values since we just want to scale this transform. Mantain the current scale of objects.
            boxCollider.size = boxcolliderSize;
            // Only x and y were changed, so the depth of the collider is preserved.
            boxCollider.center = boxcolliderCenter;
        }
    }
}
