/*
 * Package that turns off all ads when bought. It is offered only while ads are still on and
 * GameSettings enables remove-ads, and unlocking it from another package runs the same Buy.
 */
using CYVATRA.Ads;
using CYVATRA.GameLogic;

namespace CYVATRA.Shop.Packages
{
  public sealed class RemoveAdsPackage : BasicPackage
  {
    public override bool CanBePurchased
    {
      get
      {
        return base.CanBePurchased && !AdsManager.AllAdsDisabled && GameSettings.EnableRemoveAds;
      }
    }

    public override void Buy( bool restored )
    {
      base.Buy( restored );
      AdsManager.AllAdsDisabled = true;
    }

    public override void UnlockByPackage( bool restored )
    {
      this.Buy( restored );
    }
  }
}
