/// <summary>
/// Where credits stored through PlayerCreditsDB.StoreAddCredits come from. The ledger is compiled
/// only with USE_CREDITS_DB and nothing calls it, so no source has been named yet.
/// </summary>
public enum CreditsSource
{
}
