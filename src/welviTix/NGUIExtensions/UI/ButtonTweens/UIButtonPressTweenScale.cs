/*
 * Press tween that scales tweenTarget, or this object's own transform when none is set, to the
 * absolute scale given in the inspector.
 */
using UnityEngine;

namespace welviTix.NGUIExtensions.UI.ButtonTweens
{
	[AddComponentMenu("elbeRo/UI/ButtonTweens/ButtonTweens Scale")]
	public class UIButtonPressTweenScale : AbstractUIButtonPressTween
	{
		[SerializeField] private Transform tweenTarget;
		[SerializeField] private Vector3 scale = new Vector3(0.98f, 0.98f, 0.98f);
		
		protected override AbstractTweenProperty CreateTweenProperty()
		{
			return new ScaleTweenProperty(scale, false);
		}
		
		protected override object GetTweenTarget()
		{
			// The fallback is read only when the tween is first created. Changing tweenTarget
			// after that has no effect.
			return (tweenTarget != null) ? tweenTarget : this.cachedTransform;
		}
	}
}
