/*
 * Limited-time offer card that sends the player back to the Shop menu once its deal's duration is
 * exceeded. It waits while the current menu is pending.
 */
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.GameLogic;
using CYVATRA.UI;
using UnityEngine;

public sealed class OfferShopLimitedItem : UILimitedItem
{
  public void Update()
  {
    if (this.limitedItem.IsDurationExceeded() && 
        !MonoBehaviourSingleton<MenuManager>.Instance.CurrentMenu.IsPending)
    {
      MonoBehaviourSingleton<MenuManager>.Instance.ActivateMenu( "Shop", null, MenuDeactivationType.Deactivate );
    }
  }
}
