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
            LevelEditorWorld editorWorld = Utilities.LevelEditorWorld;
            editorWorld.TryInteraction(null);
        }

        /// <summary>
        /// This function is called when the object becomes enabled and active.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            LevelEditorWorld editorWorld = Utilities.LevelEditorWorld;

            // unlock first if unlockable
            if (editorWorld.UnlockRequirementsFulfilled && !editorWorld.IsUnlocked)
            {
                // Unlocking comes before the colour step, so a world whose requirements were just
                // met is shown unlocked on this same enable.
                WorldManager.UnlockWorld(editorWorld, false);
            }

            // apply colors accordingly
            this.gameObject.SetSaturation(!editorWorld.IsUnlocked ? 0f : 1f);
            // The saturation above and the sparkle both follow the unlocked state read after the
            // unlock step: 0 for locked, 1 for unlocked.
            this.EnableSparkle(editorWorld.IsUnlocked);
        }
    }
}
