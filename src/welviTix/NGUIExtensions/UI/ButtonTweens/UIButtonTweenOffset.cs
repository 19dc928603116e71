/*
 * Press tween that moves tweenTarget by a fixed offset relative to its local position. If no
 * target is set, this object's own transform is used.
 */
using UnityEngine;

namespace welviTix.NGUIExtensions.UI.ButtonTweens
{
	[AddComponentMenu("elbeRo/UI/ButtonTweens/ButtonTween Offset")]
	public class UIButtonTweenOffset : AbstractUIButtonPressTween
	{
		[SerializeField] private Transform tweenTarget;
		[SerializeField] private Vector3 offset = new Vector3(2,-2);
		
		protected override void Awake()
		{
			base.Awake();
			// The fallback is set in Awake, before the tween is created, so GetTweenTarget never
			// returns null.
			if (tweenTarget == null)
			{
				tweenTarget = cachedTransform;
			}
		}
		
		protected override AbstractTweenProperty CreateTweenProperty()
		{
			return new PositionTweenProperty(offset, true, true);
		}
		
		protected override object GetTweenTarget()
		{
			return tweenTarget;
		}
	}
}
