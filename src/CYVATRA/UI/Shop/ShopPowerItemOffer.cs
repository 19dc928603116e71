/*
 * Implements a single-tile offer of a power-up, shown outside the regular shop grid. It binds
 * itself to a serialized ShopPowersGrid and replaces the name with the power-up item's offer name.
 * Its back button starts the next level, if one was assigned.
 */
using elbeRo.UI.Window;
using CYVATRA.PowerUp;
using UnityEngine;

using elbeRo.AssetVerifier.Attributes;
using elbeRo.Extensions;
using elbeRo.Localization;

namespace CYVATRA.UI.Shop
{
    [AddComponentMenu("CYVATRA/UI/Shop Power Item Offer")]
    public sealed class ShopPowerItemOffer : ShopPowerItem
    {
        [SerializeField]
        [VerifyNotNull]
        private ShopPowersGrid shopGrid;

        [SerializeField]
        [VerifyNotNull]
        private GameObject backButton;

        public CYVATRA.Level.RegularLevelData NextLevel { get; set; }

        protected override void Awake()
        {
            base.Awake();

            if (shopGrid)
            {
                // Points the lowercase grid link at the serialized grid. Unlike grid tiles, this
                // tile is not created by InstantiatePowerUp, which would otherwise set the link.
                grid = shopGrid;
            }

            //Subscribe to events
            if (backButton)
            {
                UIEventListener.Get(backButton).onClick = HandleBackButtonClickEvent;
            }
        }

        public override void UpdateLabels()
        {
            base.UpdateLabels();

            // Power-ups that are not a PowerUpItem keep the normal localized name.
            if (this.PowerUp as PowerUpItem != null)
            {
                PowerUpItem item = PowerUp as PowerUpItem;
                labelName.text = Localizer.Get(item.OfferName);
            }
        }

        //--------------------------------------------------------
        //Events
        //--------------------------------------------------------
        private void HandleBackButtonClickEvent(GameObject go)
        {
            // Does nothing without a NextLevel. Otherwise it looks up the playable level data by
            // the next level's id and starts that level.
            if (NextLevel != null)
            {
                CYVATRA.Level.LevelManager.StartLevel(CYVATRA.Level.LevelDatabase.GetLevel<CYVATRA.Level.PlayableLevelData>(NextLevel.LevelId));
            }
        }
    }
}
