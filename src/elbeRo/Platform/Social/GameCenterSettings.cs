/*
 * Game Center settings that add a list of iOS versions as floats.
 */
using System;
using UnityEngine;

namespace elbeRo.Platform.Social
{
    [Serializable]
    public class GameCenterSettings : SocialSettings
    {
        public float[] ShowReplacementAchievementBannerForIosVersions;
    }
}
