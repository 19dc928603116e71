/*
 * Shares a level id through the native share dialogue once the parental gate's callback runs.
 * UserLevelButton sets LevelId. The click builds the message by replacing {LEVELID} in a localized
 * text and passes a fixed title plus one icon path per platform.
 */
using System.Collections.Generic;
using elbeRo.General;
using elbeRo.Extensions;
using elbeRo.Localization;
using UnityEngine;
using elbeRo.Singleton;
using CYVATRA.UI.Dialogues;

namespace CYVATRA.LevelEditor.UI.Buttons
{
    public sealed class SendToFriendButton : CachedMonoBehaviour
    {
        private string levelId = string.Empty;
        public string LevelId { get { return levelId; } set { levelId = value; } }

        void OnClick()
        {
            MonoBehaviourSingleton<UIParentalGate>.Instance.ShowIOS("SendToFriendButton", false, null, null, delegate ()
            {

                // Android reads the icon from streaming assets, iOS from persistent data.
                var androidPath = Application.streamingAssetsPath + "/Game_Icon.jpg";
                var iOSPath = Application.persistentDataPath + "/Game_Icon.jpg";
                var title = "My Dolphin Show";
                var replacements = new Dictionary<string, string>();
                replacements.Add("{LEVELID}", "" + levelId);
                var text = Localizer.Get("my_level_id_for_sharing_txt").Substitute(replacements);
                NativeSharing.OpenShareDialogueWithImage(androidPath, iOSPath, title, text);
            });
        }
    }
}
