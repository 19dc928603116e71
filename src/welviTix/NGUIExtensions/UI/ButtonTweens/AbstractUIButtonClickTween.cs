/*
 * Base for button tweens that start their tween on every NGUI click.
 */
using UnityEngine;

namespace welviTix.NGUIExtensions.UI.ButtonTweens
{
	[AddComponentMenu("")]
	public abstract class AbstractUIButtonClickTween : AbstractUIButtonTweener
	{
		protected virtual void OnClick()
		{
			StartTween();
		}
	}
}
