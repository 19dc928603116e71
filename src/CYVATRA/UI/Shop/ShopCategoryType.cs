/*
 * Shop categories: outfits, powers and sale.
 */
namespace CYVATRA.UI.Shop
{
    public enum ShopCategoryType
    {
        Outfits,
        Powers,
        Sale
    }
}
