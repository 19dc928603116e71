/*
 * Lazily created single instance whose methods for recording added and removed credits have empty
 * bodies.
 */
using elbeRo;

using System.Diagnostics;

public sealed class PlayerCreditsDB
{
    private static PlayerCreditsDB m_instance;

    private PlayerCreditsDB() { }

    public static PlayerCreditsDB Instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new PlayerCreditsDB();

            return m_instance;
        }
    }

    /// <summary>
    /// Calls to these methods are dropped at every call site compiled without the USE_CREDITS_DB
    /// symbol.
    /// </summary>
    [Conditional("USE_CREDITS_DB")]
    public void StoreAddCredits(MoneyType moneyType, int amount, CreditsSource source, CreditsTarget target)
    {

    }

    [Conditional("USE_CREDITS_DB")]
    public void StoreRemoveCredits(MoneyType moneyType, int amount, CreditsSource source, CreditsTarget target)
    {

    }
}
