using UnityEngine;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Extension methods for rect transforms.
    /// </summary>
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Copies the layout of source (anchors, pivot, size and anchored position) onto the rect
        /// transform. A missing source changes nothing.
        /// </summary>
        public static void ApplyFrom(this RectTransform rectTransform, RectTransform source)
        {
            if (!source)
            {
                return;
            }
            rectTransform.anchorMin = source.anchorMin;
            rectTransform.anchorMax = source.anchorMax;
            rectTransform.pivot = source.pivot;
            rectTransform.sizeDelta = source.sizeDelta;
            rectTransform.anchoredPosition3D = source.anchoredPosition3D;
        }
    }
}
