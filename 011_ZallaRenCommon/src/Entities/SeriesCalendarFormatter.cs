using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.RegularExpressions;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using JetBrains.Annotations;

namespace ZallaRen.Common.Entities;

/// <summary>
/// Formats points in time of series calendars as (partial) labels.
/// </summary>
public static class SeriesCalendarFormatter
{
    #region Public methods

    /// <summary>
    /// Formats a specific point in time as a string, without century, usually two-part
    /// (e.g. "13-05" can mean: (W)eek 13, the fifth day, (M)onth 13 (i.e. week 5 day of
    /// month 1), or the fifth (s)emi month 13 which consists of 2 weeks, so including
    /// the day-of-week).
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    /// <param name="frequencyLanguageProvider">The provider for the frequency language for the current UI culture.</param>
    /// <param name="calendar">Instance of the <see cref="SeriesCalendar"/> to query.</param>
    /// <param name="index">The index, given calendar and frequency, to to format a date
    /// for.</param>
    /// <returns>A string representing the date for the specified calendar and index,
    /// adhering to the provided formatting information.</returns>
    public static string FormatPointInTime([CanBeNull] IFormatProvider provider, [CanBeNull] IFrequencyLanguageProvider frequencyLanguageProvider, SeriesCalendar calendar, int index)
    {
        // Ordinal calendars have no dates, so the label is the zero-based offset from the calendar
        // start, e.g. index 17 with StartIndex 10 gives "7".
        if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
        {
            return (index - calendar.StartIndex).ToString(provider);
        }

        // Dated frequencies are turned into a point in time first and then go through the
        // frequency-based overload.
        return FormatPointInTime(provider, frequencyLanguageProvider, calendar.Frequency, calendar.GetTimeFromIndex(index));
    }

    /// <summary>
    /// Formats the specified date, without century, according to the denoted frequency, usually
    /// two-part (e.g. "13-05" can mean: (W)eek 13, the fifth day, (M)onth 13 (i.e. week 5 day of
    /// month 1), or the fifth (s)emi month 13 which consists of 2 weeks, so including the
    /// day-of-week).
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    /// <param name="frequencyLanguageProvider">The provider for the frequency language for the current UI culture.</param>
    /// <param name="frequency">The frequency in which the time is described: annually, semi anually,
    /// quad monthly, quarterly, bi monthly, monthly, weekly, or daily.</param>
    /// <param name="date">The date.</param>
    public static string FormatPointInTime([CanBeNull] IFormatProvider provider, [CanBeNull] IFrequencyLanguageProvider frequencyLanguageProvider, SeriesCalendarFrequency frequency, DateTime date)
    {
        // Ordinal series carry no date, so they can only be formatted through the calendar
        // overload.
        if (frequency == SeriesCalendarFrequency.Ordinal)
        {
            throw new ArgumentException("Ordinal series are not allowed", nameof(frequency));
        }

        if (frequency == SeriesCalendarFrequency.Daily)
        {
            // "d" is the culture's short date pattern, so daily labels follow the provider and are
            // not reduced to two parts.
            return date.ToString("d", provider);
        }

        if (frequency == SeriesCalendarFrequency.Annual)
        {
            return date.ToString("yyyy", provider);
        }

        // For weekly series the year returned can differ from date.Year near New Year, so the
        // label must use this year and not the date's year.
        var ordinalWithinYear = GetOrdinalWithinYear(date, frequency);
        var (year, period) = ordinalWithinYear;

        if (HasTwoPartFormatting(frequency))
        {
            // FormatPeriod reads DateTimeFormatInfo from the provider it is given, so a null
            // provider falls back to the current culture here.
            return string.Format(provider, "{0} {1}", year, FormatPeriod(provider ?? CultureInfo.CurrentCulture, frequencyLanguageProvider, frequency, period));
        }

        // Frequencies without a named period (semi-annual, quad-monthly) show a one-based period
        // after a colon, e.g. the second half of 2023 gives "2023:2".
        return string.Format(provider, "{0}:{1}", year, period + 1);
    }

    /// <summary>
    /// Gets the ordinal within year for the specified frequency.
    /// </summary>
    /// <param name="dateTime">The date.</param>
    /// <param name="frequency">The frequency.</param>
    public static (int Year, int Ordinal) GetOrdinalWithinYear(DateTime dateTime, SeriesCalendarFrequency frequency)
    {
        // Weekly ordinals follow the Monday-based first-week rule in GetOrdinalWeek; all other
        // frequencies are delegated to SeriesCalendar.
        if (frequency == SeriesCalendarFrequency.Weekly)
        {
            return GetOrdinalWeek(dateTime);
        }

        SeriesCalendar.GetOrdinalWithinYear(dateTime, frequency, out int year, out int ordinal);
        return (year, ordinal);
    }

    /// <summary>
    /// Indexed by DayOfWeek (Sunday = 0) and used only to place week starts in
    /// GetDateFromOrdinalWithinYear.
    /// </summary>
    private static ReadOnlySpan<int> WeekDayWeekOffset => new[] { -2, -1, 0, 1, 2, -4, -3 };

    /// <summary>
    /// Gets the date of the ordinal within the specified year, according to the frequency that is not <see cref="SeriesCalendarFrequency.Ordinal"/>.
    /// </summary>
    /// <param name="frequency">The frequency but not <see cref="SeriesCalendarFrequency.Ordinal"/>.</param>
    /// <param name="year">The year.</param>
    /// <param name="ordinal">The ordinal within the year, according to the frequency.</param>
    /// <returns>The date.</returns>
    public static DateTime GetDateFromOrdinalWithinYear(SeriesCalendarFrequency frequency, int year, int ordinal)
    {
        // Each frequency then caps the zero-based ordinal at the number of periods in a year minus
        // one.
        ArgumentOutOfRangeExceptionEx.ThrowIfNegative(ordinal, nameof(ordinal));
        switch (frequency)
        {
            case SeriesCalendarFrequency.Annual:
                if (ordinal > 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(ordinal), ordinal, "The ordinal must be 0");
                }

                return new DateTime(year, 1, 1);

            case SeriesCalendarFrequency.SemiAnnual:
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 1, nameof(ordinal));
                // Periods start on the first day of their first month, e.g. semi-annual ordinal 1
                // gives 1 July.
                return new DateTime(year, (ordinal * 6) + 1, 1);

            case SeriesCalendarFrequency.QuadMonthly:
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 2, nameof(ordinal));
                return new DateTime(year, (ordinal * 4) + 1, 1);

            case SeriesCalendarFrequency.Quarterly:
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 3, nameof(ordinal));
                return new DateTime(year, (ordinal * 3) + 1, 1);

            case SeriesCalendarFrequency.BiMonthly:
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 5, nameof(ordinal));
                return new DateTime(year, (ordinal * 2) + 1, 1);

            case SeriesCalendarFrequency.Monthly:
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 11, nameof(ordinal));
                return new DateTime(year, ordinal + 1, 1);

            case SeriesCalendarFrequency.Weekly:
                // Ordinal 52 is accepted for years that have a 53rd week.
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 52, nameof(ordinal));
                var firstDayOfYear = new DateTime(year, 1, 1);
                // Offset from 1 January to the start of week 0, chosen by the weekday of 1
                // January; e.g. a Thursday (4) gives -1 - 1 = -2.
                var offset = -1 - WeekDayWeekOffset[(int)firstDayOfYear.DayOfWeek];
                return firstDayOfYear + new TimeSpan((ordinal * 7) + offset, 0, 0, 0);

            case SeriesCalendarFrequency.Daily:
                // 365 is accepted so the last day of a leap year can be reached; in other years it
                // rolls over to 1 January of the next year.
                ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(ordinal, 365, nameof(ordinal));
                return new DateTime(year, 1, 1) + new TimeSpan(ordinal, 0, 0, 0);

            default:
                throw new ArgumentOutOfRangeException(nameof(frequency), frequency, "Invalid frequency for this function");
        }
    }

    /// <summary>
    /// Formats a specific point in time as multiple strings, one for major units and at
    /// least one (but possibly more than one) for any minor units.
    /// </summary>
    /// <param name="calendar">Instance of the <see cref="SeriesCalendar"/> to query.</param>
    /// <param name="provider">Culture-specific formatting information.</param>
    /// <param name="languageProvider">The provider for the frequency language for the current UI culture.</param>
    /// <param name="mode">The formatting mode to use for the treatment of the labels result.</param>
    /// <param name="includeCentury">Do we render the time with century? (in most UI cases this wouldn't be what you wanted for
    /// reason of brevity).</param>
    /// <param name="index">The index of the date to format.</param>
    /// <param name="major">The largest grouping of the date for this mode (e.g. day > week > month).</param>
    /// <param name="minor">The second largest grouping of the date for this mode or empty
    /// if there is none.</param>
    public static void FormatPointInTimeParts(SeriesCalendar calendar, IFormatProvider provider, [CanBeNull] IFrequencyLanguageProvider languageProvider, SeriesCalendarLabelMode mode, bool includeCentury, int index, out string major, out string minor)
    {
        // Ordinal calendars get the bare offset as the major part and no minor part, whatever the
        // mode.
        if (calendar.Frequency == SeriesCalendarFrequency.Ordinal)
        {
            major = (index - calendar.StartIndex).ToString(provider);
            minor = string.Empty;
            return;
        }

        var date = calendar.GetTimeFromIndex(index);
        FormatPointInTimeParts(provider, languageProvider, calendar.Frequency, mode, includeCentury, date, out major, out minor);
    }

    /// <summary>
    /// Formats a specific point in time as multiple strings, one for major units and at
    /// least one (but possibly more than one) for any minor units.
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    /// <param name="languageProvider">The provider for the frequency language for the current UI culture.</param>
    /// <param name="frequency">The lowest frequency.</param>
    /// <param name="mode">The formatting mode to use for the treatment of the labels result.</param>
    /// <param name="date">The date.</param>
    /// <param name="includeCentury">Do we render the time with century? (in most UI cases this wouldn't be what you wanted for reason of brevity).</param>
    /// <param name="major">The largest grouping of the date for this mode (e.g. day > week > month).</param>
    /// <param name="minor">The second largest grouping of the date for this mode or empty if there is none.</param>
    public static void FormatPointInTimeParts(IFormatProvider provider, [CanBeNull] IFrequencyLanguageProvider languageProvider, SeriesCalendarFrequency frequency, SeriesCalendarLabelMode mode, bool includeCentury, DateTime date, out string major, out string minor)
    {
        // Same rule as FormatPointInTime: no date can be derived for an ordinal series.
        if (frequency == SeriesCalendarFrequency.Ordinal)
        {
            throw new ArgumentException("Ordinal series are not allowed", nameof(frequency));
        }

        int year, ordinal;
        switch (mode)
        {
            case SeriesCalendarLabelMode.Year:
                (year, _) = GetOrdinalWithinYear(date, frequency);
                if (includeCentury)
                {
                    major = year.ToString("0000", provider);
                }
                else
                {
                    // Without the century only the last two digits remain, e.g. 2024 gives "24";
                    // year 2000 gives "00".
                    year %= 100;
                    major = year.ToString("00", provider);
                }

                minor = string.Empty;
                break;

            case SeriesCalendarLabelMode.ShortMonth:
                (year, ordinal) = GetOrdinalWithinYear(date, SeriesCalendarFrequency.Monthly);
                if (includeCentury)
                {
                    major = year.ToString("0000", provider);
                }
                else
                {
                    year %= 100;
                    major = year.ToString("00", provider);
                }

                minor = FormatPeriod(provider, languageProvider, SeriesCalendarFrequency.Monthly, ordinal);
                break;

            case SeriesCalendarLabelMode.PartOfYear:
                (year, ordinal) = GetOrdinalWithinYear(date, frequency);
                if (includeCentury)
                {
                    major = year.ToString("0000", provider);
                }
                else
                {
                    year %= 100;
                    major = year.ToString("00", provider);
                }

                minor = FormatPeriod(provider, languageProvider, frequency, ordinal);
                break;

            case SeriesCalendarLabelMode.FullMonth:
                (year, ordinal) = GetOrdinalWithinYear(date, SeriesCalendarFrequency.Monthly);
                // The cast turns a provider that has no DateTimeFormatInfo into null, which is
                // reported as an error instead of failing later.
                var dateTimeFormatInfo = (DateTimeFormatInfo?)provider.GetFormat(typeof(DateTimeFormatInfo)) ?? throw new InvalidOperationException("Could not find date format");
                if (includeCentury)
                {
                    major = year.ToString("0000", provider);
                }
                else
                {
                    year %= 100;
                    major = year.ToString("00", provider);
                }

                minor = dateTimeFormatInfo.GetMonthName(ordinal + 1);
                break;

            case SeriesCalendarLabelMode.VeryShortMonth:
                (year, ordinal) = GetOrdinalWithinYear(date, SeriesCalendarFrequency.Monthly);
                var formatInfo = (DateTimeFormatInfo?)provider.GetFormat(typeof(DateTimeFormatInfo)) ?? throw new InvalidOperationException("Could not find date format");
                if (includeCentury)
                {
                    major = year.ToString("0000", provider);
                }
                else
                {
                    year %= 100;
                    major = year.ToString("00", provider);
                }

                // Only the first letter of the abbreviated month name is kept, so different months
                // can share a letter.
                minor = formatInfo.GetAbbreviatedMonthName(ordinal + 1)[0].ToString(provider);
                break;

            case SeriesCalendarLabelMode.DayOfMonth:
                // "%d" is needed because a lone "d" would be read as the short-date standard
                // format instead of the day number.
                minor = date.ToString("%d", provider); // explicitly ask for non-padded values
                // The major part holds year and abbreviated month, so days of one month share a
                // major label.
                major = date.ToString(includeCentury ? "yyyy MMM" : "yy MMM", provider);
                break;

            case SeriesCalendarLabelMode.Quarter:
            case SeriesCalendarLabelMode.Week:
                (year, ordinal) = GetOrdinalWithinYear(date, frequency);
                if (includeCentury)
                {
                    major = year.ToString("0000", provider);
                }
                else
                {
                    year %= 100;
                    major = year.ToString("00", provider);
                }

                minor = FormatPeriod(provider, languageProvider, frequency, ordinal);
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(mode), mode, "Unknown date formatting mode");
        }
    }
        
    /// <summary>
    /// Indicates whether the specified frequency denotes a label that consists of more than one part.
    /// </summary>
    /// <param name="frequency">The frequency to test.</param>
    public static bool HasTwoPartFormatting(SeriesCalendarFrequency frequency)
    {
        // Only these frequencies have a named period (W, Q or month name) worth a separate part;
        // others use "year:period".
        return
            frequency == SeriesCalendarFrequency.Monthly ||
            frequency == SeriesCalendarFrequency.BiMonthly ||
            frequency == SeriesCalendarFrequency.Weekly ||
            frequency == SeriesCalendarFrequency.Quarterly;
    }
        
    /// <summary>
    /// Formats the specified period, according to the specified frequency.
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    /// <param name="languageProvider">The provider for the frequency language for the current UI culture.</param>
    /// <param name="frequency">The frequency.</param>
    /// <param name="period">The period (e.g. index of the part of the year).</param>
    /// <returns>A string for the specified period, given the frequency.</returns>
    public static string FormatPeriod(IFormatProvider provider, [CanBeNull] IFrequencyLanguageProvider languageProvider, SeriesCalendarFrequency frequency, int period)
    {
        switch (frequency)
        {
            case SeriesCalendarFrequency.Weekly:
                // week
                return string.Format(provider, "{0}{1}", languageProvider == null ? "W" : languageProvider.WeeklyFrequencyPrefix, period + 1);

            case SeriesCalendarFrequency.Monthly:
                // month
                var formatInfo = (DateTimeFormatInfo?)provider.GetFormat(typeof(DateTimeFormatInfo));
                if (formatInfo == null)
                {
                    throw new InvalidOperationException("formatInfo == null");
                }

                // period is zero-based, while GetAbbreviatedMonthName takes 1 to 12.
                return formatInfo.GetAbbreviatedMonthName(period + 1);

            case SeriesCalendarFrequency.BiMonthly:
                // semi-month
                formatInfo = (DateTimeFormatInfo?)provider.GetFormat(typeof(DateTimeFormatInfo));
                if (formatInfo == null)
                {
                    throw new InvalidOperationException("formatInfo == null");
                }

                // A BiMonthly period names its first month, e.g. period 1 gives the abbreviated
                // name of month 3.
                return formatInfo.GetAbbreviatedMonthName((period * 2) + 1);

            case SeriesCalendarFrequency.Quarterly:
                // quarter
                return string.Format(provider, "{0}{1}", languageProvider == null ? "Q" : languageProvider.QuarterlyFrequencyPrefix, period + 1);

            default:
                // Other frequencies show the raw zero-based period.
                return period.ToString(provider);
        }
    }

    /// <summary>
    /// Return string that captures 'typical' label and measures, which can be used so a
    /// rendering implementation can be certain the labels will fit.
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    /// <param name="languageProvider">The provider for the frequency language for the current UI culture.</param>
    /// <param name="mode">The formatting mode to use for the treatment of the labels result.</param>
    /// <param name="includeCentury">Do we render the time with century? (in most UI cases this
    /// wouldn't be what you wanted for reason of brevity).</param>
    /// <param name="major">The sample string with the largest typical size for the
    /// major part.</param>
    /// <param name="minor">The sample string with the largest typical size for the
    /// minor part (if there is such a part).</param>
    public static void GetSampleStringsForMeasuring(IFormatProvider provider, IFrequencyLanguageProvider languageProvider, SeriesCalendarLabelMode mode, bool includeCentury, out string major, out string minor)
    {
        switch (mode)
        {
            case SeriesCalendarLabelMode.Year:
                // '9' and 'W' are used as wide glyphs so a measured sample is never narrower than
                // a real label.
                major = includeCentury ? "9999" : "99";
                minor = string.Empty;
                break;

            case SeriesCalendarLabelMode.PartOfYear:
                major = includeCentury ? "9999" : "99";
                // "W52" is the widest expected part-of-year label, here without any culture
                // prefix.
                minor = "W52";
                break;

            case SeriesCalendarLabelMode.FullMonth:
                major = includeCentury ? "9999" : "99";
                minor = GetLongMonthSample(provider);
                break;

            case SeriesCalendarLabelMode.ShortMonth:
                major = includeCentury ? "9999" : "99";
                minor = GetShortMonthSample(provider);
                break;

            case SeriesCalendarLabelMode.VeryShortMonth:
                major = includeCentury ? "9999" : "99";
                minor = "W";
                break;

            case SeriesCalendarLabelMode.DayOfMonth:
                major = includeCentury ? "9999 WWW" : "99 WWW";
                minor = "00";
                break;

            case SeriesCalendarLabelMode.Quarter:
                major = includeCentury ? "9999" : "99";
                // Unlike FormatPeriod, these two cases require a language provider and do not fall
                // back to a default prefix.
                minor = languageProvider.QuarterlyFrequencyPrefix + 4;
                break;

            case SeriesCalendarLabelMode.Week:
                major = includeCentury ? "9999" : "99";
                minor = languageProvider.WeeklyFrequencyPrefix + 52;
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(mode), mode, "Unknown label mode for sample string");
        }
    }
    #endregion

    #region (internal?) helpers
    /// <summary>
    /// Checks the strings against a list of possible date separators.
    /// </summary>
    private static readonly char[] DateFormatSeparators = { ' ', '-', '/', ',' };

    /// <summary>
    /// The format characters that denote the month or the day in a date pattern.
    /// </summary>
    private static readonly char[] DateFormatMonthAndDayCharacters = { 'M', 'd' };

    /// <summary>
    /// Gets a long month/day date pattern specific to the specified culture.
    /// </summary>
    /// <param name="cultureInfo">Culture-specific formatting information.</param>
    public static string GetLongMonthDayFormat(CultureInfo cultureInfo)
    {
        // Results are cached per pattern text, so cultures sharing a long date pattern share one
        // entry.
        return GetLongMonthDayFormat(cultureInfo.DateTimeFormat.LongDatePattern);
    }

    /// <summary>
    /// Gets a long month/day date pattern specific to the specified culture.
    /// </summary>
    /// <param name="formatProvider">Culture-specific formatting information.</param>
    public static string GetLongMonthDayFormat(IFormatProvider formatProvider)
    {
        var formatInfo = (DateTimeFormatInfo?)formatProvider.GetFormat(typeof(DateTimeFormatInfo));
        if (formatInfo == null)
        {
            throw new InvalidOperationException("formatInfo == null");
        }

        return GetLongMonthDayFormat(formatInfo.LongDatePattern);
    }

    /// <summary>
    /// Gets a long month/day date pattern specific to the specified culture.
    /// </summary>
    /// <param name="datePattern">The date pattern.</param>
    public static string GetLongMonthDayFormat(string datePattern)
    {
        // ConcurrentDictionary may run the factory more than once for a key under contention; the
        // factory has no side effects, so that only costs time.
        return CachedLongMonthDayFormat.GetOrAdd(datePattern, ConstructLongMonthDayFormat);
    }

    /// <summary>
    /// Constructs a long month/day date pattern specific to the specified culture.
    /// </summary>
    /// <param name="datePattern">The date pattern.</param>
    private static string ConstructLongMonthDayFormat(string datePattern)
    {
        // Order matters: the year is cut from the full pattern first, then "MMMM" is reduced to
        // "MMM", then the weekday is removed.
        return RemoveFormatPart(ShortenMonths(GetLongFormatWithoutYear(datePattern)), "dddd");
    }

    /// <summary>
    /// Gets a long format part of the date pattern without a year, that can be
    /// used for given culture, in only the long parts.
    /// </summary>
    /// <param name="datePattern">The (long) date pattern.</param>
    private static string GetLongFormatWithoutYear(string datePattern)
    {
        // Plain and quoted day-month orders are checked first, since they can be answered without
        // cutting up the pattern.
        if (datePattern.Contains("d MMM"))
        {
            return "d MMM";
        }

        if (datePattern.Contains("MMM d"))
        {
            return "MMM d";
        }

        // Handles literal text quoted between day and month, such as a quoted "de" in some long
        // patterns.
        if (Regex.IsMatch(datePattern, @"d\s*'.+'\s*MMM"))
        {
            return "d MMM";
        }

        if (Regex.IsMatch(datePattern, @"MMM\s*'.+'\s*d"))
        {
            return "MMM d";
        }

        // A year at the start is cut off up to the first month or day character, which drops the
        // separator after the year too.
        if (datePattern[0] == 'y')
        {
            var monthOrDay = datePattern.IndexOfAny(DateFormatMonthAndDayCharacters);
            if (monthOrDay >= 0)
            {
                return datePattern.Substring(monthOrDay);
            }
        }
        else if (datePattern[datePattern.Length - 1] == 'y')
        {
            var monthOrDay = datePattern.LastIndexOfAny(DateFormatMonthAndDayCharacters);
            if (monthOrDay >= 0)
            {
                // A year at the end is cut off after the last month or day character, which drops
                // any separator before the year.
                return datePattern.Substring(0, monthOrDay + 1);
            }
        }

        var firstY = datePattern.IndexOf('y');
        if (firstY < 0)
        {
            return "d MMM"; // Apparently there is no year, so return this one.
        }

        var lastY = datePattern.LastIndexOf('y');

        // A year in the middle that has the same character on both sides loses one of those
        // characters too, so no separator is doubled.
        if (datePattern[firstY - 1] == datePattern[lastY + 1])
        {
            return datePattern.Substring(0, firstY - 1) + datePattern.Substring(lastY + 1);
        }

        return datePattern.Substring(0, firstY) + datePattern.Substring(lastY + 1);
    }

    /// <summary>
    /// Replaced long month forms by short month forms.
    /// </summary>
    /// <param name="format">The (long) date pattern.</param>
    private static string ShortenMonths(string format)
    {
        // "MMMM" is replaced before any shorter run could match, so the long month name becomes
        // the abbreviated one.
        return format.Replace("MMMM", "MMM");
    }

    /// <summary>
    /// Removes the specified date format part.
    /// </summary>
    /// <param name="format">The date pattern.</param>
    /// <param name="part">The part.</param>
    private static string RemoveFormatPart(string format, string part)
    {
        // OrdinalIgnoreCase matches "dddd" in any casing.
        var index = format.IndexOf(part, StringComparison.OrdinalIgnoreCase);
        if (index < 0)
        {
            return format;
        }

        if (index == 0)
        {
            // Separators next to the removed part are trimmed so the pattern neither starts nor
            // ends with leftover punctuation.
            return format.Substring(part.Length).TrimStart(DateFormatSeparators);
        }

        if (index == format.Length - part.Length)
        {
            return format.Substring(0, index).TrimEnd(DateFormatSeparators);
        }

        // In the middle only the separators before the part are trimmed; the ones after it keep
        // the remaining parts apart.
        return format.Substring(0, index).TrimEnd(DateFormatSeparators) + format.Substring(index + part.Length);
    }

    /// <summary>
    /// A single-entry cache keyed on provider identity; calls that switch providers recompute the
    /// sample each time.
    /// </summary>
    private static IFormatProvider CachedShortMonthSampleProvider;
    private static string CachedShortMonthSample;
        
    /// <summary>
    /// Gets the short month sample text with the largest "W" body possible, for the
    /// given culture.
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    private static string GetShortMonthSample(IFormatProvider provider)
    {
        // The reference check and the two field writes are not done as one unit, so concurrent
        // calls with other providers can mix provider and sample.
        if (ReferenceEquals(provider, CachedShortMonthSampleProvider))
        {
            return CachedShortMonthSample;
        }

        var formatInfo = DateTimeFormatInfo.GetInstance(provider);
        var maxLength = 0;
        for (var i = 1; i <= 12; i++)
        {
            var length = formatInfo.GetAbbreviatedMonthName(i).Length;
            if (length > maxLength)
            {
                maxLength = length;
            }
        }

        CachedShortMonthSampleProvider = provider;
        // One 'W' per character of the longest abbreviated month name, so the sample is at least
        // as wide as any real name.
        CachedShortMonthSample = new string('W', maxLength);
        return CachedShortMonthSample;
    }

    private static IFormatProvider CachedLongMonthSampleProvider;
    private static string CachedLongMonthSample;
        
    /// <summary>
    /// Gets the long month sample text with the largest "W" body possible, for the
    /// given culture.
    /// </summary>
    /// <param name="provider">Culture-specific formatting information.</param>
    private static string GetLongMonthSample(IFormatProvider provider)
    {
        if (ReferenceEquals(provider, CachedLongMonthSampleProvider))
        {
            return CachedLongMonthSample;
        }

        var formatInfo = (DateTimeFormatInfo?)provider.GetFormat(typeof(DateTimeFormatInfo));
        if (formatInfo == null)
        {
            throw new InvalidOperationException("formatInfo == null");
        }

        var maxLength = 0;
        for (var i = 1; i <= 12; i++)
        {
            var length = formatInfo.GetMonthName(i).Length;
            if (length > maxLength)
            {
                maxLength = length;
            }
        }

        CachedLongMonthSampleProvider = provider;
        // One 'W' per character of the longest full month name.
        CachedLongMonthSample = new string('W', maxLength);
        return CachedLongMonthSample;
    }

    /// <summary>
    /// A cache of the results of <see cref="GetLongMonthDayFormat(string)"/>.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> CachedLongMonthDayFormat = new ConcurrentDictionary<string, string>();

    /// <summary>
    /// Gets the specified ordinal week.
    /// </summary>
    /// <param name="date">The date.</param>
    private static (int Year, int Ordinal) GetOrdinalWeek(DateTime date)
    {
        DateTime mondayInFirstWeek;
        var year = date.Year;

        // Only 29 to 31 December can fall in week 0 of the next year, since the next year's first
        // Monday is never before 29 December.
        if (date.Month == 12 && date.Day >= 29)
        {
            // Is our OrdinalWeek week already in the next year, where the next year's 1st week started this year?
            mondayInFirstWeek = GetMondayInFirstWeek(year + 1);
            if (date < mondayInFirstWeek)
            {
                mondayInFirstWeek = GetMondayInFirstWeek(year);
            }
            else
            {
                year++;
            }
        }
        else
        {
            mondayInFirstWeek = GetMondayInFirstWeek(year);
            if (date < mondayInFirstWeek)
            {
                // Dates before this year's first week, in early January, belong to the last week
                // of the previous year.
                mondayInFirstWeek = GetMondayInFirstWeek(--year);
            }
        }

        // Zero-based week number, e.g. a date 10 days after the first Monday gives 10 / 7 = 1, the
        // second week.
        var ordinal = ((date - mondayInFirstWeek).Days) / 7;
        return (year, ordinal);
    }

    /// <summary>
    /// Gets the Monday in the first week of the year.
    /// </summary>
    /// <param name="year">The year.</param>
    private static DateTime GetMondayInFirstWeek(int year)
    {
        // The week containing 4 January is always the first week under the Monday-based rule.
        var newYear = new DateTime(year, 1, 4); // The 4th is guaranteed to be part of the first week of a year.
        // This assumes GetDayNumber returns 0 for Monday up to 6 for Sunday, so subtracting it
        // lands on that week's Monday.
        return newYear.AddDays(-newYear.GetDayNumber()); // return Monday in this week
    }
    #endregion
}
