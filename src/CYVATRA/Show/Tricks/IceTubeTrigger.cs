/*
 * Forwards a Player entry to the parent IceTube with this trigger's direction, ignoring entries
 * while the parent's scale tween is still running.
 */
using UnityEngine;
using elbeRo.General;

namespace CYVATRA.Show.Tricks
{
	public sealed class IceTubeTrigger : CachedMonoBehaviour
	{
		[SerializeField]
		private bool playForward = true;

		private ObstacleEffectTweenScale tweenScale;


		protected override void Awake()
		{
			base.Awake();

			this.tweenScale = GetComponentInParent<ObstacleEffectTweenScale>();
		}

		private void OnTriggerEnter(Collider col)
		{
			if (this.tweenScale && this.tweenScale.IsTweening)
			{
				return;
			}

			if (col != null && col.CompareTag("Player"))
			{
				GetComponentInParent<IceTube>().AnimatePlayer(this.playForward);
			}
		}
	}
}
