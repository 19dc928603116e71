namespace CYVATRA.Ads
{
    /// <summary>
    /// Where a rewarded video is shown. RewardVideoData keys its daily count and limit by the
    /// name, so renaming a member resets its stored count.
    /// </summary>
    public enum AdLocation
    {
        None,
        General,
        CoinMode,
        FreeSkillUpgrade,
        Level,
        Outfits,
        SpinWheel,
        Store
    }
}
