/*
 * Fills one shop entry for an outfit pack: either the pack's costume preview sprites or, when a
 * pack image is shown, none of them, plus airtime and speed percentages and an optional
 * description. The package is assumed to be an OutfitPack, and OnLocalize repeats the whole update
 * with the current package when the language changes.
 */
namespace CYVATRA.UI.Shop
{
    using elbeRo.AssetVerifier.Attributes;
    using elbeRo.Localization;
    using elbeRo.Legacy.NGUIExtensions.Extension;
    using CYVATRA.Game.Costumes;
    using CYVATRA.Shop.Packages;
    using System.Collections.Generic;
    using UnityEngine;

    #region Classes

    [AddComponentMenu("CYVATRA/UI/Shop Pack Item")]
    public class UIShopPackItem : AbstractPackageItem
    {
        #region Fields

        [VerifyNotNull]
        [SerializeField]
        private UILabel discountPrice;

        [SerializeField]
        [VerifyNotNull]
        private UILabel descriptionLabel;

        [VerifyNotNull]
        [SerializeField]
        protected UILabel airtime;

        [SerializeField]
        [VerifyNotNull]
        private UILabel speed;

        /// <summary>
        /// Preview slots filled in order; a slot beyond the pack's costumes or with no preview
        /// image keeps its previous state.
        /// </summary>
        [SerializeField]
        [VerifyNotEmpty]
        [VerifyContiguous]
        private List<UISprite> uiCostumes;

        [SerializeField]
        [VerifyNotNull]
        private GameObject strikeThrough;

        private List<CostumeItem> costumes;
        #endregion

        #region Methods

        /// <summary>
        /// same as base.UpdateData, but with costume outfits
        /// </summary>
        public override void UpdatePackageData(BasicPackage package)
        {
            base.UpdatePackageData(package);
            OutfitPack script = package as OutfitPack;
            // Costume sprites are used only when the pack has no image or no image widget is
            // assigned; otherwise every slot is hidden.
            if (package.Image == null || image == null)
            {
                SetCostumes(script.GetCostumesFromUnlockables(), script.FlipHorizontally);
            }
            else
            {
                for (int i = 0; i < uiCostumes.Count; ++i)
                {
                    NGUITools.SetActive(uiCostumes[i].gameObject,false);
                }
            }

            // A fraction becomes a rounded percent, so 0.25 shows 25.
            int value = Mathf.RoundToInt(script.AirTime * 100);
            string text = Localizer.Get("Airtime");
            // The last character of the localized word is dropped, so each "Airtime" and "Speed"
            // translation needs at least one character.
            text = text.Remove(text.Length - 1);
            // In NGUI markup "[-]" ends the previous colour, so only the number part takes an
            // earlier colour tag.
            airtime.text = value.ToString() + "%[-] " + text;
            airtime.color = Color.yellow;
            

            value = Mathf.RoundToInt(script.Speed*100);
            text = Localizer.Get("Speed");
            text = text.Remove(text.Length - 1);
            speed.text = value.ToString() + "%[-] " + text;
            speed.color = Color.yellow;

            // Exclusive packs hide both skill labels and the description.
            NGUITools.SetActive(airtime.gameObject, !script.IsExclusivePack);
            NGUITools.SetActive(speed.gameObject, !script.IsExclusivePack);

            NGUITools.SetActive(descriptionLabel.gameObject, !string.IsNullOrEmpty(package.AdditionalDescription) && !script.IsExclusivePack);
            descriptionLabel.text = package.AdditionalDescription;
        }

        private void SetCostumes(List<CostumeItem> costumes, List<bool> flip)
        {
            this.costumes = costumes;

            for (int i = 0; i < uiCostumes.Count; ++i)
            {
                if (i < costumes.Count && uiCostumes[i] && costumes[i].PreviewImage != null)
                {
                    NGUITools.SetActive(uiCostumes[i].gameObject, true);
                    uiCostumes[i].ApplySerializedSprite(costumes[i].PreviewImage);

                    // A missing or false flip entry leaves the sprite unflipped, so the flip list
                    // may be shorter than the costume list.
                    if (i < flip.Count && flip[i])
                    {
                        uiCostumes[i].flip = UIBasicSprite.Flip.Horizontally;
                    }
                    else
                    {
                        uiCostumes[i].flip = UIBasicSprite.Flip.Nothing;
                    }
                }
            }
        }

        /// <summary>
        /// Called automatically by Localize script, updates all labels
        /// </summary>
        protected virtual void OnLocalize()
        {
            UpdatePackageData(Package);
        }

        #endregion
    }

    #endregion
}
