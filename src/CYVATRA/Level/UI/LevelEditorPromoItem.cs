namespace CYVATRA.Level.UI
{
    using CYVATRA.LevelEditor;
    using CYVATRA.LevelEditor.World;
    using CYVATRA.UI;
    using CYVATRA.World;
    using UnityEngine;

    /// <summary>
    /// A small special listing to show LevelEditor promo.
    /// </summary>
    [AddComponentMenu("CYVATRA/UI/Level Editor Promo Item")]
    public sealed class LevelEditorPromoItem : AbstractLevelItem
    {
        /// <summary>
        /// Called when user clicks the item.
        /// </summary>
        private void OnClick()
        {
            // see if we can interact with it
            LevelEditorWorld leVe = Utilities.LevelEditorWorld;
            leVe.TryInteraction(null);
        }

        /// <summary>
        /// This function is called when the object becomes enabled and active.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            LevelEditorWorld leVe = Utilities.LevelEditorWorld;

            // unlock first if unlockable
            if (leVe.UnlockRequirementsFulfilled && !leVe.IsUnlocked)
            {
                // Unlocking comes before the colour step, so a world whose requirements were just
                // met is shown unlocked on this same enable.
                WorldManager.UnlockWorld(leVe, false);
            }

            // apply colors accordingly
            this.gameObject.SetSaturation(!leVe.IsUnlocked ? 0f : 1f);
            // The saturation above and the sparkle both follow the unlocked state read after the
            // unlock step: 0 for locked, 1 for unlocked.
            this.EnableSparkle(leVe.IsUnlocked);
        }
    }
}
