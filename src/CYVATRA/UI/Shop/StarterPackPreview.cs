/*
 * Adds a bonus coin count to the pack preview, formatted with thousands separators for MultiPack
 * packages and left empty for others.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Localization;
using elbeRo.UI.Transition;
using elbeRo.UI.Window;
using CYVATRA.Shop;
using CYVATRA.Shop.Packages;
using CYVATRA.Shop.Packages.Unlockables;
using UnityEngine;

namespace CYVATRA.UI.Shop
{
	public class StarterPackPreview : CostumePackPreview
	{
		[SerializeField][Header("Starter Pack Data")] protected UILabel coinsLabel;

		protected override void UpdatePackageData()
		{
			base.UpdatePackageData();

			// This label has no VerifyNotNull, so it is optional and skipped when unassigned.
			if(coinsLabel)
			{
				coinsLabel.text = package is MultiPack ? (package as MultiPack).BonusCoins.ToString("n0") : string.Empty;
			}
		}
	}
}
