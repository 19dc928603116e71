using elbeRo.General;
using elbeRo.Pooling;
using elbeRo.Singleton;
using elbeRo.EventSystems;
using CYVATRA.PowerUp;
using UnityEngine;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("PowerUp")]
	public sealed class PowerUpComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private PowerUpBase power;

		#endregion
		
		#region public properties

		public PowerUpBase Power 
		{
			get { return power; }
		}
		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased (bool restored)
		{
			// restored is not checked, so the power-up is granted by Id on restores too.
			MonoBehaviourSingleton<PowerUpManager>.Instance.BuyPowerUp (power.Id);
		}
	}
}
