/*
 * Serves as the level editor's world entry: it counts as unlock-ready once a chosen regular level
 * has at least one won star, and on interaction opens the level-creation menu when unlocked or
 * shows a localized error when locked. Afterwards it reports the unlock state to the optional
 * callback.
 */
using UnityEngine;
using System;
using CYVATRA.LevelEditor.Level;
using elbeRo.General;
using elbeRo.Singleton;
using elbeRo.EventSystems;
using CYVATRA.Events.Level;
using CYVATRA.Game.Missions.Tokens;
using CYVATRA.Game.Missions.Records;
using elbeRo.UI.Window;
using elbeRo.Localization;
using CYVATRA.Level;
using CYVATRA.Show;
using CYVATRA.LevelEditor.UI.Dialogues;

namespace CYVATRA.LevelEditor.World
{
    /// <summary>
    /// creates an empty level editor world to start the creation of a new fan show
    /// </summary>
    public class LevelEditorWorld : CYVATRA.World.AbstractWorld
    {
        [SerializeField] LocalizationSelector unlockMessageLoca;
        [SerializeField] LocalizationSelector unlockWorldLoca;

        [SerializeField] RegularLevelData unlockRequirement;

        [SerializeField] CustomLevelData customLevel;
        public CustomLevelData CustomLevel
        {
            get { return customLevel; }
        }

        public override bool UnlockRequirementsFulfilled
        {
            get
            {
                // With no requirement level assigned, this stays false; a single won star on that
                // level is enough.
                return unlockRequirement != null && unlockRequirement.WonStars > 0;
            }
        }

        public override string UnlockWorldLoca
        {
            get { return unlockWorldLoca.LocalizedString; }
        }

        public override void TryInteraction(System.Action<bool> onInteraction = null)
        {
            if(IsUnlocked)
            {
                MonoBehaviourSingleton<elbeRo.UI.Window.MenuManager>.Instance.ActivateMenu("LevelEditorCreate");
            }
            else
            {
                // The dialogue receives the localization ID, not the resolved string.
                MonoBehaviourSingleton<ErrorMessageDialogue>.Instance.Show(unlockMessageLoca.LocaID);
            }

            // This runs in both branches, so callers always learn whether the menu was opened.
            if (onInteraction != null)
                onInteraction(IsUnlocked);
        }
    }
}
