/*
 * Tweens this object's UIPanel alpha to the serialized value over time, using the base class tween
 * settings. The panel is looked up on the same object if none is assigned.
 */
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Transition
{
    [AddComponentMenu("elbeRo/UI/Transition/Transition: Panel Alpha")]
    public class PanelAlphaTransition : elbeRo.UI.Transition.AbstractTransition
    {
        [SerializeField]
        private UIPanel panel;
        [Range(0, 1)]
        [SerializeField]
        private float alpha;

        private UIPanel Panel
        {
            get
            {
                if (panel == null)
                {
                    panel = GetComponent<UIPanel>();
                }
                return panel;
            }
        }

        protected override GoTween CreateTween()
        {
            var tween = new GoTween(Panel, time, CreateConfig());
            // The false argument makes alpha an absolute end value, not an amount added to the
            // current alpha.
            tween.addTweenProperty(new FloatTweenProperty("alpha", alpha, false));
            return tween;
        }
    }
}
