using CYVATRA.PowerUp;
using CYVATRA.PowerUps;
using CYVATRA.UI.Dialogues;
using elbeRo.Platform;
using UnityEngine;

namespace CYVATRA.Show.Actions
{
	/// <summary>
	/// The show's power-up step: the enabled power-ups are put on the dolphin, and after shows
	/// below three stars the power-up GetPowerUpByLevelFailed picks is offered with another one,
	/// for OfferSeconds or until a slot closes the dialog (which has no close button); then the
	/// show goes on.
	/// </summary>
	[AddComponentMenu("CYVATRA/Show/Offer Power Ups")]
	public sealed class OfferPowerUps : AbstractShowAction
	{
		public const float OfferSeconds = 5f;
		private float end;

		public override bool IsFinished { get { return Time.time >= end || !PowerUpDialogue.Instance.gameObject.activeSelf; } }

		public override void OnStateExit()
		{
			base.OnStateExit();
			if (PowerUpDialogue.Instance.gameObject.activeSelf) PowerUpDialogue.Instance.CloseDialogue();
		}

		public override void OnStateEnter()
		{
			base.OnStateEnter();
			PowerUpManager manager = PowerUpManager.Instance;
			DolphinPowerUpController dolphin = Object.FindObjectOfType<DolphinPowerUpController>();
			if (dolphin) dolphin.UpdatePowerUps();
			bool left = manager.PowerUps.Exists(p => p is PowerUpItem && !manager.OwnsPowerUp(p.Id));
			PowerUpItem offer = !left ? null : manager.GetPowerUpByLevelFailed(PlayerPrefsManager.GetInt("LevelFailedPowerUp", 0));
			end = Time.time + (offer != null ? OfferSeconds : 0f);
			if (offer != null) PowerUpDialogue.Instance.Show(offer, (PowerUpItem)manager.PowerUps.Find(p => p is PowerUpItem && p != offer), false);
		}
	}
}
