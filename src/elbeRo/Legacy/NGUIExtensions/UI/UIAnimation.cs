/*
 * On each enable, starts a coroutine that waits delay seconds and then plays the Animation
 * component on this GameObject.
 */
using elbeRo.General;
using System.Collections;
using UnityEngine;

namespace elbeRo.Legacy.NGUIExtensions.UI
{
	[AddComponentMenu("elbeRo/UI/UIAnimation")]
	public class UIAnimation : UIBase
	{
		public float delay;
		
		private General.Coroutine playCoroutine;
		
		protected override void OnEnable ()
		{
			base.OnEnable();
			// Each enable stores a new handle; OnDisable kills it, so a play still waiting on its
			// delay is cancelled.
			playCoroutine = General.Coroutine.Create(Play(this.delay), true, null);
		}
		
		protected override void OnDisable ()
		{
			if (this.playCoroutine != null)
			{
				playCoroutine.KillCoroutine();
				this.playCoroutine = null;
			}
			base.OnDisable ();
		}
		
		public IEnumerator Play(float delay)
		{
			if (delay > 0)
				yield return new WaitForSeconds(delay);
			// Cleared once the wait is over, so a later disable has nothing to kill.
			playCoroutine = null;
			var cachedAnimation = this.GetComponent<Animation>();
			if (cachedAnimation)
			{
				cachedAnimation.Play();
			}
		}
	}
}
