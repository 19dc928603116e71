/*
 * A grid item that shows a localized "support us" title and passes clicks to RateUsWorld's
 * interaction instead of opening a level.
 */
using UnityEngine;
using CYVATRA.World;
using elbeRo.Localization;

namespace CYVATRA.Level.UI
{
    /// <summary>
    /// A consumer object designed to fit in line with the other item designs.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/RateUs Level Item")]
    public sealed class RateUsLevelItem : AbstractLevelItem
    {
        [SerializeField]
        private UILabel title;
        [SerializeField]
        private UILabel giveRatingLabel;
        [SerializeField]
        private UILabel giveRatingButtonLabel;

        public override void UpdateData()
        {
            base.UpdateData();

            if (this.title)
            {
                // The title is localized again on every data update, so it follows the current
                // language.
                this.title.text = Localizer.Get("WorldSelection.SupportUs");
            }
        }

        private void OnClick()
        {
            RateUsWorld.Instance.TryInteraction();
        }
    }
}
