/*
 * Button that opens the "SkipLevel" menu (hiding the current one) and hides itself unless the
 * level after the current one exists and is still locked.
 */
using UnityEngine;
using elbeRo.Legacy.NGUIExtensions.UI;
using elbeRo.Singleton;
using elbeRo.UI.Window;
using CYVATRA.Level;

namespace CYVATRA.UI
{
    public sealed class UISkipLevelButton : UIBase
    {
        protected override void OnEnable()
        {
            base.OnEnable();

            PlayableLevelData currentLevel = LevelManager.CurrentLevelController.Level;
            AbstractLevelData nextLevel = LevelManager.GetNextLevel(currentLevel);

            // The check runs on every enable. A missing next level, as after the last level, or
            // one already unlocked deactivates the button.
            if (!nextLevel || nextLevel.IsUnlocked)
            {
                NGUITools.SetActive(gameObject, false);
            }
        }

        void OnClick()
        {
            MenuManager.Instance.ActivateMenu("SkipLevel", null, MenuDeactivationType.Hide);
        }
    }
}
