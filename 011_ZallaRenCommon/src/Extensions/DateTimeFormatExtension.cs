using System.Globalization;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="DateTime"/> and associated type
/// <see cref="DateTimeFormatInfo"/>.
/// </summary>
public static class DateTimeFormatExtension
{
    /// <summary>
    /// Adds two <see cref="DateTime"/> format specifiers.
    /// Q: Quarter number (1, 2, 3 or 4).
    /// W: Week of year (1..53).
    /// </summary>
    /// <param name="date">DateTime to be formatted.</param>
    /// <param name="format">The format string.</param>
    /// <param name="provider">IFormatter provider to use.</param>
    /// <returns>The 'Q'uarter (1, 2, 3 or 4) and 'W'eek (1..53) are added prior to formatting.</returns>
    public static string FormatString(this DateTime date, string format, IFormatProvider provider)
    {
        if (format != null)
        {
            // Week numbers use this culture's calendar, but always with first-four-day weeks that
            // start on Monday.
            CultureInfo culture = provider as CultureInfo ?? CultureInfo.CurrentUICulture;

            // Each replacement is quoted, so the W pass and date.ToString treat it as literal
            // text.
            format = FormatString(date, format, 'Q', a => ((a.Month - 1) / 3 + 1).ToString());
            format = FormatString(date, format, 'W',
                d => culture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday).ToString());
        }
        return date.ToString(format, provider);
    }

    internal static string FormatString(DateTime date, string format, char specifier, Func<DateTime, string> f)
    {
        // Each occurrence of the specifier outside a quoted literal is replaced
        // by the quoted result of f.
        int i = -1;
        while (true)
        {
            i = format.IndexOf(specifier, i + 1);
            if (i == -1)
                break;

            // An odd number of apostrophes before the match means it lies inside a literal, which
            // is left unchanged.
            if ((format.Substring(0, i).CountCharacters('\'') & 1) != 0)
                continue;

            string q = f(date);
            format = format.Substring(0, i) + "'" + q + "'" + format.Substring(i + 1);
            // This moves i onto the closing quote of the inserted literal. Example: "Q" becomes
            // "'2'", and the search resumes after it.
            i += q.Length + 1;
        }

        return format;
    }
}
