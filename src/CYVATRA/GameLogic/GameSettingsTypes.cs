/*
 * Settings types: a daily rewarded-video cap per ad location, level-complete promotion kinds, and
 * season events.
 */
using System;
using CYVATRA.Ads;
namespace CYVATRA.GameLogic
{
	[Serializable]
	public struct RewardedVideoLimits
	{
		public AdLocation adLocation;
		public int dailyLimit;
	}

	public enum LevelCompletePromotion
	{
		TemptToBuy,
		SurpriseChest,
		PackPromotion
	}

    public enum SeasonEvent
    {
        None,
        Christmas2016
    }
}
