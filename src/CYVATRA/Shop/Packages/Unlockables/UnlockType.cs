/*
 * Ways a shop item can be unlocked, from coins and purchases to special prizes.
 */
namespace CYVATRA.Shop.Packages.Unlockables
{
	public enum UnlockType
	{
		Coins,
		IAP,
		Video,
		Exclusive,
		InitiallyOwned,
		SpecialPrize,
		Custom
	}
}
