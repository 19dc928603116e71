/*
 * Dolphin data enums: costume kinds, upgrade errors as combinable bit flags, the two skills, and
 * the control schemes.
 */
using System;
using UnityEngine;
using elbeRo.Platform.IAP;
using CYVATRA.GameLogic;
using CYVATRA.Platform.News;
using CYVATRA.Game.Costumes;

namespace CYVATRA.Game.Dolphin
{
    public enum CostumeType
    {
        Outfit,
        Animal,
        TrainerFemale,
        TrainerMale
    }

    /// <summary>
    /// Errors combine, so NotEnoughCredits | MaxLevelReached is 3, and None (0) means no bit is
    /// set.
    /// </summary>
    [Flags]
    public enum UpgradeError
    {
        None = 0,
        NotEnoughCredits = 1 << 0,
        MaxLevelReached = 1 << 1,
    }

    public enum Skill
    {
        Airtime,
        Speed
    }

    public enum ControlsType
    {
        Swipe = 0,
        Joint = 1,
        FollowTouch = 2,
        Stick = 3,
        /// <summary>
        /// Count equals the number of real schemes (0 to 3), so it can bound loops or arrays over
        /// them.
        /// </summary>
        Count = 4
    }
}
