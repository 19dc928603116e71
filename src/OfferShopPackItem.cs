/*
 * Pack offer screen shown after a level. Its back button clears the ShowWheelDirectly preference
 * and opens the shop on the Sale category. The airtime label is replaced with a localized
 * maximum-amount text in yellow.
 */
using elbeRo.Localization;
using elbeRo.Platform;
using CYVATRA.Shop.Packages;
using CYVATRA.UI.Shop;
using UnityEngine;

public sealed class OfferShopPackItem : UIShopPackItem
{
  [SerializeField]
  private GameObject backButton;
  protected override void Awake()
  {
    base.Awake();
    // The back button is optional; without it, no handler is hooked up.
    if (backButton)
    {
      UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
    }
  }

  private void HandleBackButtonClickEvent(GameObject go)
  {
    PlayerPrefsManager.SetBool("ShowWheelDirectly", false, null);
    AbstractShopMenu.ActivateMenuWithCategory(ShopCategoryType.Sale, null);
  }

  public override void UpdatePackageData(BasicPackage package)
  {
    base.UpdatePackageData( package );
    // Runs after the base update, so this text replaces whatever the base wrote to the airtime
    // label.
    if( this.airtime )
    {
      this.airtime.text  = Localizer.Get("get_max_amount_txt", null);
      this.airtime.color = Color.yellow;
    }
  }
}
