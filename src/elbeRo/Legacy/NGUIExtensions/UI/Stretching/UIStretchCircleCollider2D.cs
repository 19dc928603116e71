/*
 * Fits the CircleCollider2D on this object to the rect from GetTargetRect, setting its radius and
 * offset by Style. The collider is fetched before base.Awake because Apply may run from there.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [AddComponentMenu("elbeRo/UI/Stretch CircleCollider2D")]
    [RequireComponent(typeof(CircleCollider2D))]
    public class UIStretchCircleCollider2D : AbstractStretchComponent
    {
        private CircleCollider2D circleCollider2D;

        protected override void Awake()
        {
            circleCollider2D = GetComponent<CircleCollider2D>();

            base.Awake();
        }

        [ContextMenu("Apply")]
        protected override void Apply()
        {
            Rect bounds;
            if (!GetTargetRect(out bounds, null))
            {
                return;
            }

            float radius = circleCollider2D.radius;
            Vector2 circlecolliderCenter = circleCollider2D.offset;

            float w = bounds.width;
            float h = bounds.height;

            // Horizontal uses the width and moves only x, Vertical uses the height and moves only
            // y, BasedOnHeight uses the height and centres both axes. Both uses the longer side so
            // the circle spans the whole rect: 300x100 gives radius 150. Any other style keeps the
            // current radius and offset.
            switch (Style)
            {
                case UIStretch.Style.BasedOnHeight:
                    radius = h*0.5f;
                    circlecolliderCenter.x = bounds.center.x;
                    circlecolliderCenter.y = bounds.center.y;
                    break;
                case UIStretch.Style.Horizontal:
                    radius = w*0.5f;
                    circlecolliderCenter.x = bounds.center.x;
                    break;
                case UIStretch.Style.Vertical:
                    radius = h*0.5f;
                    circlecolliderCenter.y = bounds.center.y;
                    break;
                case UIStretch.Style.Both:
                    radius = Mathf.Max(h, w)*0.5f;
                    circlecolliderCenter.y = bounds.center.y;
                    circlecolliderCenter.x = bounds.center.x;
                    break;
            }

            // Radius and offset are written even when the switch matched nothing; they then keep
            // their previous values.
            circleCollider2D.radius = radius;
            circleCollider2D.offset = circlecolliderCenter;
        }
    }
}
