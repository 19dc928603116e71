/*
 * Base class for components that fit something to a target rectangle. Awake finds the parent
 * UIRoot and, if no camera is set, the camera that draws this object's layer. Each Unity callback
 * chosen in applyFlag then calls the subclass's Apply. Apply implementations call GetTargetRect,
 * which takes the first assigned source in the order panel, widget, transform, renderer, camera.
 * It then scales the rect by relativeSize and adds padding. Setting WidgetContainer or Style
 * applies the change at once.
 */
using System;
using elbeRo.Attributes;
using elbeRo.General;
using UnityEngine;
using UnityEngine.Serialization;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [ExecuteInEditMode]
    public abstract class AbstractStretchComponent : UIBase
    {
        /// <summary>
        /// Flags let several callbacks be combined, for example OnEnable plus LateUpdate gives 10,
        /// so Apply runs in both.
        /// </summary>
        [Flags]
        public enum ApplyType
        {
            Awake = 1,
            OnEnable = 2,
            Update = 4,
            LateUpdate = 8,
            FixedUpdate = 16
        }

        [SerializeField]
        [EnumFlagMask]
        private ApplyType applyFlag = ApplyType.OnEnable;

        /// <summary>
        /// Keeps values that were saved under the old field name m_style.
        /// </summary>
        [FormerlySerializedAs("m_style")]
        [SerializeField]
        private UIStretch.Style style = UIStretch.Style.Both;

        [SerializeField]
        protected Camera uiCamera;

        [SerializeField]
        protected UIWidget widgetContainer;

        [SerializeField]
        protected UIPanel panelContainer;

        [SerializeField]
        protected Transform container;

        [SerializeField]
        protected Renderer rendererContainer;

        /// <summary>
        /// Multiplies the target width and height before padding is added; (1, 1) leaves the size
        /// unchanged.
        /// </summary>
        [SerializeField]
        protected Vector2 relativeSize = Vector2.one;

        [SerializeField]
        protected float paddingLeft;

        [SerializeField]
        protected float paddingRight;

        [SerializeField]
        protected float paddingTop;

        [SerializeField]
        protected float paddingBottom;

        /// <summary>
        /// Nearest UIRoot in the parents, found in Awake; null when there is none, which changes
        /// the screen-sized rects in GetTargetRect.
        /// </summary>
        private UIRoot root;

        protected Camera UICamera
        {
            get { return uiCamera; }
            set { uiCamera = value; }
        }

        public UIWidget WidgetContainer
        {
            get { return widgetContainer; }
            set
            {
                widgetContainer = value;
                Apply();
            }
        }

        public UIStretch.Style Style
        {
            get { return style; }
            set
            {
                style = value;
                Apply();
            }
        }

        private bool ShouldApply(ApplyType type)
        {
            // True only when every bit of type is set in applyFlag; each caller passes a single
            // flag.
            return (applyFlag & type) == type;
        }

        protected override void Awake()
        {
            base.Awake();

            // Subclass Awake overrides that fetch their own components before calling base.Awake
            // have them ready when Apply runs from here.
            root = NGUITools.FindInParents<UIRoot>(cachedGameObject);

            if (!UICamera)
            {
                UICamera = NGUITools.FindCameraForLayer(cachedGameObject.layer);
            }

            if (ShouldApply(ApplyType.Awake))
            {
                Apply();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (ShouldApply(ApplyType.OnEnable))
            {
                Apply();
            }
        }

        void Update()
        {
            if (ShouldApply(ApplyType.Update))
            {
                Apply();
            }
        }

        void FixedUpdate()
        {
            if (ShouldApply(ApplyType.FixedUpdate))
            {
                Apply();
            }
        }

        void LateUpdate()
        {
            if (ShouldApply(ApplyType.LateUpdate))
            {
                Apply();
            }
        }

        [ContextMenu("Apply")]
        protected abstract void Apply();

        /// <summary>
        /// Returns false when none of the five sources is set, and callers then return early. In
        /// that case rect is only padding applied to an empty rect.
        /// </summary>
        protected bool GetTargetRect(out Rect rect, Transform relativeTo = null)
        {
            bool result = false;
            rect = new Rect();

            if (panelContainer != null)
            {
                if (panelContainer.clipping == UIDrawCall.Clipping.None)
                {
                    // Unclipped panel: the full screen in root units, centred on the origin. With
                    // activeHeight 720 and a 2560x1440 screen, padding is 0.25, giving x from -640
                    // to 640 and y from -360 to 360. Without a root, padding is 0.5 and the rect
                    // stays in pixels.
                    float padding = (root == null) ? 0.5f : (root.activeHeight / (float) Screen.height * 0.5f);
                    rect.xMin = -Screen.width * padding;
                    rect.yMin = -Screen.height * padding;
                    rect.xMax = -rect.xMin;
                    rect.yMax = -rect.yMin;
                }
                else
                {
                    // finalClipRegion holds the centre in x,y and the size in z,w; this converts
                    // it to a rect based on the bottom-left corner.
                    Vector4 cr = panelContainer.finalClipRegion;
                    rect.x = cr.x - (cr.z*0.5f);
                    rect.y = cr.y - (cr.w*0.5f);
                    rect.width = cr.z;
                    rect.height = cr.w;
                }

                result = true;
            }
            else if (widgetContainer != null)
            {
                // The widget's bounds, given in this object's space.
                Bounds bounds = widgetContainer.CalculateBounds(transform);
                rect.x = bounds.min.x;
                rect.y = bounds.min.y;
                rect.width = bounds.size.x;
                rect.height = bounds.size.y;

                result = true;
            }
            else if (container)
            {
                // relativeTo defaults to this transform; UIStretchWidget passes its parent
                // instead.
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(relativeTo ?? transform, container);
                rect.x = bounds.min.x;
                rect.y = bounds.min.y;
                rect.width = bounds.size.x;
                rect.height = bounds.size.y;

                result = true;
            }
            else if (rendererContainer)
            {
                Bounds bounds = rendererContainer.bounds;
                // Renderer bounds are in world space, so the centre and size are converted into
                // this object's local space.
                bounds.center = cachedTransform.InverseTransformPoint(bounds.center);
                bounds.size = cachedTransform.InverseTransformVector(bounds.size);
                rect.x = bounds.min.x;
                rect.y = bounds.min.y;
                rect.width = bounds.size.x;
                rect.height = bounds.size.y;

                result = true;
            }
            else if (uiCamera)
            {
                // pixelRect is in screen pixels, with its origin at the bottom-left.
                rect = uiCamera.pixelRect;

                if (root != null)
                {
                    float w = rect.width;
                    float h = rect.height;

                    if (root && root.pixelSizeAdjustment != 1f && h > 1f)
                    {
                        // Converts to root units: a pixel height of 1440 with activeHeight 720
                        // gives a scale of 0.5, so 2560x1440 becomes 1280x720, then centred on the
                        // origin.
                        float scale = root.activeHeight / h;
                        w *= scale;
                        h *= scale;
                    }

                    rect.width = w;
                    rect.height = h;
                    rect.x = -rect.width * 0.5f;
                    rect.y = -rect.height * 0.5f;
                }

                result = true;
            }

            // Scaling happens before padding and leaves x as it is, so a scaled rect stays
            // anchored at its left and bottom edges. Width 100, relativeSize.x 0.5, paddingLeft 10
            // and paddingRight 5 give x - 10 and a width of 65.
            rect.width *= relativeSize.x;
            rect.height *= relativeSize.y;
            rect.x -= paddingLeft;
            // y is the bottom edge, so bottom padding moves it down, while top padding only adds
            // height.
            rect.y -= paddingBottom;
            rect.width += paddingLeft + paddingRight;
            rect.height += paddingTop + paddingBottom;

            return result;
        }
    }
}
