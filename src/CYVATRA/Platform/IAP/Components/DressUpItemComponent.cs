/*
 * A purchase component that ties an in-app purchase item to one dress-up item and unlocks that
 * item when the purchase completes or is restored. DressUpItem.IapItem searches these components
 * to find its purchase item.
 */
using CYVATRA.Game.DressUp;
using UnityEngine;

namespace CYVATRA.Platform.IAP.Components
{
  [AddComponentMenu("DressUpItemComponent")]
  public class DressUpItemComponent : AbstractIAPItemComponent
  {
    [SerializeField] private DressUpItem dressItem;
    public DressUpItem DressItem { get { return dressItem; } }

    public override void OnPurchased(bool restored)
    {        
        dressItem.IsUnlocked = true;
    }
  }
}
