namespace CYVATRA.Game.Costumes
{
    /// <summary>
    /// Ids of costumes that code asks for by name. Each name ends in the CostumeItem.CostumeId it
    /// stands for, as passed to CostumeDatabase.GetCostumeItem.
    /// </summary>
    public static class CostumeId
    {
        public const int Albert_28 = 28;
    }
}
