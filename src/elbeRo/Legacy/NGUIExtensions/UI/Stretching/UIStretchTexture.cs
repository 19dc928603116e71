/*
 * Apply is empty, so this component runs only the base class setup and never changes the
 * UITexture.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Stretching
{
    [AddComponentMenu("elbeRo/UI/UIStretchTexture")]
    [ExecuteInEditMode, RequireComponent(typeof(UITexture))]
    public class UIStretchTexture : AbstractStretchComponent
    {
        protected override void Apply()
        {
        }
    }
}
