/// <summary>
/// Maps a MoneyType to a stored-credits name by its integer value; only values 0 to 2 have an
/// entry.
/// </summary>
public sealed class CurrencyUtils
{
  private static  string[]               names = new string[3]{ "CreditsCoin", "CreditsBill", "CreditsStar" };

  public static string GetMoneyPlayerPrefName( MoneyType type )
  {
    return names[ (int)type ];
  }
}
