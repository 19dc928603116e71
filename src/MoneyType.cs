/// <summary>
/// The player's currencies, in the order of CurrencyUtils' preference names.
/// </summary>
public enum MoneyType
{
  Coin,
  Bill,
  Star
}
