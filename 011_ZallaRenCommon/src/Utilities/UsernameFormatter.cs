/*
 * Turns a login name into title-cased words for display by replacing dots with spaces and dropping
 * any part from the '@' on.
 */
using ZallaRen.Common.Extensions;
using System;
using System.Globalization;

namespace ZallaRen.Common.Utilities
{
    public static class UsernameFormatter
    {
        public static string FormatUsername(string userName)
        {
            if (userName.IsNullOrEmpty())
            {
                return string.Empty;
            }

            userName = userName.Replace('.', ' ');

            var atSymbolIndex = userName.IndexOf('@');

            // An '@' at index 0 is left in place; first.last@host becomes First Last, cased by the
            // current culture.
            if (atSymbolIndex > 0)
            {
                userName = userName.Substring(0, atSymbolIndex);
            }

            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(userName);
        }
    }
}
