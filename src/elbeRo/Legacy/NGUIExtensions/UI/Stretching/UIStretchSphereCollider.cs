/*
 * Fits the SphereCollider on this object to the rect from GetTargetRect, setting its radius and
 * its x and y centre by Style; the z centre is kept. The collider is fetched before base.Awake
 * because Apply may run from there.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [AddComponentMenu("elbeRo/UI/Stretch SphereCollider")]
    [RequireComponent(typeof(SphereCollider))]
    public class UIStretchSphereCollider : AbstractStretchComponent
    {
        private SphereCollider sphereCollider;

        protected override void Awake()
        {
            sphereCollider = GetComponent<SphereCollider>();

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

            float radius = sphereCollider.radius;
            Vector3 circlecolliderCenter = sphereCollider.center;

            float w = bounds.width;
            float h = bounds.height;

            // Horizontal uses half the width and moves x, Vertical uses half the height and moves
            // y, BasedOnHeight uses half the height and centres both axes. Both uses the longer
            // side, so a 300x100 rect gives radius 150. Other style values leave the collider as
            // it is.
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

            sphereCollider.radius = radius;
            sphereCollider.center = circlecolliderCenter;
        }
    }
}
