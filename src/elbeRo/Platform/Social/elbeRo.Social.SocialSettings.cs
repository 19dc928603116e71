/*
 * Base backend settings. Default achievement popups are off unless enabled.
 */
using System;

namespace elbeRo.Platform.Social
{
    [Serializable]
    public class SocialSettings
    {
        public bool showDefaultAchievementsPopup = false;
    }
}
