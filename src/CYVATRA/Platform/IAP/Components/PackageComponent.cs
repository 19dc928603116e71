using CYVATRA.Shop.Packages;
using UnityEngine;

namespace CYVATRA.Platform.IAP.Components
{
	[AddComponentMenu("Package")]
	public sealed class PackageComponent : AbstractIAPItemComponent
	{
		#region inspector fields

		[SerializeField]
		private BasicPackage package;

		#endregion

		#region public properties

		public BasicPackage Package 
		{
			get { return package; }
		}
		
		public override bool CanPurchase
		{
			get
			{
				// Both the item-level rule and the package's own check must allow the purchase.
				return base.CanPurchase  && Package.CanBePurchased;
			}
		}
		#endregion

		/// <summary>
		/// Called by the IAPManaget to trigger the unlocking of the item
		/// </summary>
		public override void OnPurchased (bool restored)
		{
			// restored is passed on unchanged; the package decides what a restore grants.
			Package.Buy (restored);
		}
	}
}
