/*
 * Transition that tweens an NGUI UIWidget's color to a configured value, using the duration and
 * config from AbstractTransition.
 */
using elbeRo.UI.Transition;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI.Transition
{
	[AddComponentMenu("elbeRo/UI/Transition/Transition: Widget Color")]
	public class WidgetColorTransition : AbstractTransition
	{
		[SerializeField] private Color color;
		[SerializeField] private UIWidget widget;
		/// <summary>
		/// Falls back to the UIWidget on this GameObject when none is assigned, and caches it in
		/// the field.
		/// </summary>
		private UIWidget Widget { get { if (!widget) return widget = this.GetComponent<UIWidget>(); return widget; } }
		protected override GoTween CreateTween ()
		{
			var goTween = new GoTween (Widget, this.time, CreateConfig (), null);
			// false makes the color an absolute target, not an offset.
			goTween.addTweenProperty (new ColorTweenProperty ("color", this.color, false));
			return goTween;
		}
	}
}
