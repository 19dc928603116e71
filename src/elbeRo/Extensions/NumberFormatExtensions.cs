using System.Globalization;

namespace elbeRo.Extensions
{
    /// <summary>
    /// Numbers as the player reads them: formatted for the current culture, with its group
    /// separators.
    /// </summary>
    public static class NumberFormatExtensions
    {
        /// <summary>
        /// Whole number with group separators, e.g. 1250 as "1,250" in English.
        /// </summary>
        public static string IntToStringCulture(this int value)
        {
            return value.ToString("N0", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Number with group separators and the given count of decimals.
        /// </summary>
        public static string ToStringCulture(this float value, int digits)
        {
            return value.ToString("N" + digits, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Amount of money in the current culture's currency format.
        /// </summary>
        public static string ToStringCultureCurrency(this float value)
        {
            return value.ToString("C", CultureInfo.CurrentCulture);
        }
    }
}
