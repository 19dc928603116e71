/*
 * Highlights the shop button when CostumeManager reports a new costume. On enable it shows that
 * costume's preview image, the new label and the sparkles, and when there is no new costume it
 * hides all three.
 */
using elbeRo.Extensions;
using elbeRo.General;
using elbeRo.Legacy.NGUIExtensions.Extension;
using elbeRo.Legacy.NGUIExtensions.UI;
using CYVATRA.Game.Costumes;
using CYVATRA.Shop;
using UnityEngine;

namespace CYVATRA.UI.Menu
{
    public class UIShopButton : UIBase
    {
        #region Unity Inspector Variables

        public UISprite costumeImage;
        public GameObject sparkles;
        public UILabel newLabel;
        #endregion

        /// <inheritdoc />
        protected override void OnEnable()
        {
            base.OnEnable();

            var newCostume = CostumeManager.GetNewCostume();
            if (newCostume)
            {
                // Without a costume image, nothing is shown for a new costume; the no-costume
                // branch still hides the label and the sparkles.
                if (costumeImage)
                {
                    this.costumeImage.enabled = true;
                    this.newLabel.enabled = true;
                    ELBEROTools.SetActive(this.sparkles, true);
                    this.costumeImage.ApplySerializedSprite(newCostume.PreviewImage);
                }
            }
            else
            {
                if (costumeImage)
                {
                    this.costumeImage.enabled = false;
                }
                this.newLabel.enabled = false;
                ELBEROTools.SetActive(this.sparkles, false);
            }
        }
    }
}
