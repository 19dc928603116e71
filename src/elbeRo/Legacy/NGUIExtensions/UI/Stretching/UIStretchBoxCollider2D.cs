/*
 * Sizes and centres the BoxCollider2D on this object to the rect from GetTargetRect, following
 * Style. It keeps the same rules as the 3D box version: a square of side height for BasedOnHeight,
 * one or both axes otherwise. The collider is fetched before base.Awake so an Apply triggered from
 * Awake can use it.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [AddComponentMenu("elbeRo/UI/Stretch BoxCollider2D")]
    [RequireComponent(typeof(BoxCollider2D))]
    public class UIStretchBoxCollider2D : AbstractStretchComponent
    {
        private BoxCollider2D boxCollider;

        protected override void Awake()
        {
            boxCollider = GetComponent<BoxCollider2D>();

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

            // In the editor Apply can run when no collider is cached, for example after the
            // component was added to an existing object, so it is looked up again.
            if (!Application.isPlaying && !boxCollider)
            {
                boxCollider = GetComponent<BoxCollider2D>();
            }

            if (!boxCollider)
            {
                // Passing this as the context lets the console message select the object.
                Debug.LogError("There is not BoxCollider2D component on this game object.", this);
            }

            Vector2 boxcolliderSize = boxCollider.size;
            // offset is the 2D collider's centre in local space, so it takes the rect's centre.
            Vector2 boxcolliderCenter = boxCollider.offset;

            float w = bounds.width;
            float h = bounds.height;
            // A 300x100 rect gives a 100x100 box at the rect centre; Horizontal and Vertical
            // change only their own axis.
            if (Style == UIStretch.Style.BasedOnHeight)
            {
                boxcolliderSize.x = h;
                boxcolliderSize.y = h;
                boxcolliderCenter.x = bounds.center.x;
                boxcolliderCenter.y = bounds.center.y;
            }
            else
            {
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
            boxCollider.offset = boxcolliderCenter;
        }
    }
}
