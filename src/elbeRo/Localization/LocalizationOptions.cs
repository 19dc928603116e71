namespace elbeRo.Localization
{
    /// <summary>
    /// The options of a localization database (ILocalizationDatabase.Options). Nothing reads any
    /// option yet.
    /// </summary>
    public class LocalizationOptions
    {
    }
}
