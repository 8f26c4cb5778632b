/*
 * Holds language code strings and the count of Language values; LanguageExtensions.GetCode maps
 * enum members onto these codes.
 */
namespace ZallaRen.Common.Translations
{
    /// <summary>
    /// https://msdn.microsoft.com/en-us/library/ms533052(v=vs.85).aspx
    /// https://msdn.microsoft.com/en-us/library/w3ds8uk8(v=vs.90).aspx
    /// Also valid these values per http://msdn.microsoft.com/en-us/library/system.web.mail.messageformat.charset.aspx
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Equals the number of members of the Language enum, computed once when the class is first
        /// used.
        /// </summary>
        public static readonly int MaxNofTranslations = EnumPoly.GetValues<Language>().Length;

        public static class Codes
        {
            //http://msdn.microsoft.com/en-us/library/ms533052(v=vs.85).aspx#langCodes
            public const string English = "en";
            public const string Chinese = "zh";
            public const string Japanese = "jp";
        }
    }
}
