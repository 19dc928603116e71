/// <summary>
/// What credits removed through PlayerCreditsDB.StoreRemoveCredits are spent on. The ledger is
/// compiled only with USE_CREDITS_DB and nothing calls it, so no target has been named yet.
/// </summary>
public enum CreditsTarget
{
}
