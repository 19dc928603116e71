/*
 * Wraps another IAP item as a promoted deal. Purchase checks and purchase handling are forwarded
 * to DealItem, while the image, its size, the localized title and the duration are only stored and
 * exposed here.
 */
using elbeRo.Attributes;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("Promotion Deal")]
	public class PromotionDealComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private IAPItemSettings dealItem;

		[Preview(typeof(Texture))]
		[SerializeField]
		private Texture image;

		[SerializeField]
		private Vector2 imageSize = new Vector2(256, 192);

		[SerializeField, LocalizedString]
		private string titleLoca;

		[TimeSpan,SerializeField]
		private float duration;
		#endregion

		#region public properties

		public IAPItemSettings DealItem
		{
			get { return dealItem; }
		}

		public Texture Image
		{
			get { return image; }
		}

		public string TitleLoca
		{
			get { return titleLoca; }
		}

		public float Duration
		{
			get { return duration; }
		}

		public Vector2 ImageSize
		{
			get { return imageSize; }
		}

		public AbstractUnlockable TargetUnlockable
		{
			get
			{
				// Every component matches the base type, so this is DealItem's first non-null
				// component; only a PackageComponent there yields a target, anything else gives
				// null.
				var target = DealItem.GetComponent<AbstractIAPItemComponent>();

				if (target is PackageComponent)
				{
					return (target as PackageComponent).Package;
				}

				return null;
			}
		}
		#endregion

		public override bool CanPurchase
		{
			get
			{
				// Skips base.CanPurchase and uses the wrapped item's full check, which includes
				// whether its own SKU was already bought.
				return DealItem.CanPurchase;
			}
		}

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased(bool restored)
		{
			DealItem.OnPurchased(restored);
		}
	}
}
