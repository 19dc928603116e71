/*
 * Settings with three feature flags. Only achievements are on by default.
 */
using System;
using UnityEngine;

namespace elbeRo.Platform.Social
{
    [Serializable]
    public class GameCircleSettings : SocialSettings
    {
        public bool useLeaderboards = false;

        public bool useAchievements = true;

        public bool useWhispersync = false;
    }
}
