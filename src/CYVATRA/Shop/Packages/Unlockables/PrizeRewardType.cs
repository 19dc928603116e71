/*
 * Prize wheel slot kinds; PrizeWheelReward.CreateItem resolves Costume, DressUpItem and Random
 * into prizes, and turns any slot left without a prize into coins.
 */
namespace CYVATRA.Shop.Packages.Unlockables
{
	public enum PrizeRewardType
	{
		Coins,
		Costume,
		DressUpItem,
		Random
	}
}
