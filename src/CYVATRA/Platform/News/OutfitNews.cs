/*
 * News entry for one costume. It is displayable while the costume is visible and still locked, and
 * it shows the costume's preview image. A click opens the shop on the outfits category and scrolls
 * the shop grid to that costume.
 */
using elbeRo.AssetVerifier.Attributes;
using elbeRo.Legacy.NGUIExtensions.Base;
using elbeRo.Singleton;
using CYVATRA.Game.Costumes;
using CYVATRA.UI.Shop;
using UnityEngine;

namespace CYVATRA.Platform.News
{
	public sealed class OutfitNews : AbstractNewsSettings
	{
        [SerializeField, VerifyNotNull]
	    private CostumeItem costume;

	    public CostumeItem Costume { get { return costume; } }

        public override bool CanBeDisplayed
        {
            get
            {
                return costume.IsVisible && !costume.IsUnlocked;
            }
        }

        /// <summary>
        /// The scroll is passed as a callback so it runs after the shop menu is activated.
        /// ScrollToCostume stops quietly if the Shop menu, its grid or the costume entry is
        /// missing.
        /// </summary>
        public override void OnClick()
        {
            AbstractShopMenu.ActivateMenuWithCategory(
                ShopCategoryType.Outfits, 
                () => ScrollToCostume());
        }

        private void ScrollToCostume()
        {
            var menu = MonoBehaviourSingleton<elbeRo.UI.Window.MenuManager>.Instance.GetMenu("Shop");

            if (menu != null)
            {
                var shopGrid = menu.GetComponentInChildren<ShopGrid>();

                if (shopGrid != null)
                {
                    var item = shopGrid.GetItem(costume.CostumeId);

                    if(item)
                    {
                        shopGrid.ScrollTo(item);
                    }
                }
            }
        }

        public override SerializedSprite GetImage()
        {
            return costume.PreviewImage;
        }
	}
}
