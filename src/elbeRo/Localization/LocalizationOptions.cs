using System;

namespace elbeRo.Localization
{
    /// <summary>
    /// The settings of a localization database (ILocalizationDatabase.Options). Nothing in the
    /// game reads any of them.
    /// </summary>
    [Serializable]
    public class LocalizationOptions
    {
    }
}
