using System.Globalization;

namespace ZallaRen.Common.Extensions;

/// <summary>
/// Contains extension methods for <see cref="DateTime"/>.
/// </summary>
public static class DateTimeExtensions
{
    /// <summary>
    /// Computes the number of years between 2 dates, using the ISDA Actual/Actual method.
    /// Details can be found in the document: "Day Count Conventions" (1999) - Scribd document:
    /// http://www.scribd.com/doc/7793506/DayCountConventions
    /// </summary>
    /// <param name="fromDate">The first boundary date.</param>
    /// <param name="toDate">The second boundary date.</param>
    /// <returns>Returns the date difference in days / (365 or 366) by using "actual/actual" convention.</returns>
    public static double YearsActualActual(this DateTime fromDate, DateTime toDate)
    {
        // Within one year, the exact span including time of day is divided by that year's length.
        if (toDate.Year == fromDate.Year)
        {
            double days = (toDate - fromDate).TotalDays;
            return days / GetDaysInYear(toDate.Year);
        }
        // Across years, the time of day is ignored. The rest of the first year over its length,
        // plus whole years between, plus days of the last year before toDate over that year's
        // length. Example: 2023-07-01 to 2024-03-01 gives 184/365 + 0 + 60/366, about 0.668.
        double daysInFromYear = GetDaysInYear(fromDate.Year);
        double firstPart = (daysInFromYear - fromDate.DayOfYear + 1.0) / daysInFromYear;
        // The variable is reused here for the length of toDate's year.
        daysInFromYear = GetDaysInYear(toDate.Year);
        double thirdPart = (toDate.DayOfYear - 1) / daysInFromYear;
        int yearDiff = toDate.Year - (fromDate.Year + 1);

        return firstPart + yearDiff + thirdPart;
    }

    /// <summary>
    /// Computes the number of days between 2 dates, using the 30E/360 method.
    /// </summary>
    /// <param name="fromDate">The first boundary date.</param>
    /// <param name="toDate">The second boundary date.</param>
    /// <returns>Number of days between the specified boundary date using the "30/E, 360" method.</returns>
    /// <remarks>Method is implemented based on ISMA class I and II definitions.</remarks>
    public static int Days30E(this DateTime fromDate, DateTime toDate)
    {
        // Day 31 becomes 30 in the same month; month ends in February stay as they are. Example:
        // 2024-01-31 to 2024-03-31 gives 2 * 30 + 0 = 60.
        if (fromDate.Day == 31)
            fromDate = fromDate.AddDays(-1);
        if (toDate.Day == 31)
            toDate = toDate.AddDays(-1);

        int dayDiff = toDate.Day - fromDate.Day;
        int monthDiff = toDate.Month - fromDate.Month;

        return (toDate.Year - fromDate.Year) * 360 + monthDiff * 30 + dayDiff;
    }

    /// <summary>
    /// Retrieves the next IMM date.<br/>
    /// Position =  0 : immediately following IMM date<br/>
    /// Position = +1 : following quarter <br/>
    /// Position = -1 : preceding quarter
    /// </summary>
    /// <param name="date">Any date</param>
    /// <param name="position">IMM date's quarter +/- position</param>
    /// <returns>The next IMM date</returns>
    public static DateTime NextImmDate(this DateTime date, int position)
    {
        // Calculate the IMM date of the quarter-end month of the given date. If it has
        // already passed, move on by one quarter.
        DateTime startMonth = new DateTime(date.Year, 3 * ((date.Month - 1) / 3) + 3, 1);
        // startMonth is the first day of the quarter's last month; for example, 10 May gives 1
        // June.
        DateTime immDate = ImmDayInMonth(startMonth);
        // The comparison is strict and immDate is at midnight. A date on the IMM day with any
        // later time counts as passed and moves on one quarter.
        if (immDate < date)
            position++;

        if (position == 0)
            return immDate;

        // Positions count quarters from the first IMM date on or after date; negative values count
        // back.
        return ImmDayInMonth(startMonth.AddMonths(position * 3));
    }

    /// <summary>
    /// Gets the day number of <paramref name="this"/>.
    /// </summary>
    /// <param name="this">DateTime instance.</param>
    /// <returns>
    /// The day number of <paramref name="this"/>.
    /// Day numbers are from Monday (0) to Sunday (6).
    /// </returns>
    public static int GetDayNumber(this DateTime @this)
    {
        // DayOfWeek numbers Sunday as 0, so Sunday is moved to the end of a Monday-based week.
        if (@this.DayOfWeek == DayOfWeek.Sunday)
            return 6;
        return ((int)@this.DayOfWeek) - 1;
    }

    /// <summary>
    /// Converts <paramref name="this"/> to the local time zone, and then formats it using <paramref name="format"/>.
    /// </summary>
    /// <param name="this">DateTime instance.</param>
    /// <param name="format">Format.</param>
    /// <returns>Formatted string.</returns>
    public static string FormatLocalTime(this DateTime @this, string format) =>
        @this.ToLocalTime().ToString(format, CultureInfo.CurrentCulture);

    /// <summary>
    /// Converts <paramref name="this"/> to the local time zone, and then formats it using <paramref name="format"/>.
    /// </summary>
    /// <param name="this">DateTimeOffset instance.</param>
    /// <param name="format">Format.</param>
    /// <returns>Formatted string.</returns>
    public static string FormatLocalTime(this DateTimeOffset @this, string format) =>
        @this.ToLocalTime().ToString(format, CultureInfo.CurrentCulture);

    /// <summary>
    /// Converts the specified <see cref="DateTime"/> to a unix-time stamp which is a <see cref="string"/>
    /// that and represents the number of seconds that have elapsed since 01 January 1970 00:00:00 UTC
    /// using the x format specifier (hexadecimal, lowercase).
    /// </summary>
    /// <param name="dt">DateTime to convert.</param>
    /// <returns>The unix-time stamp equivalent of the specified <see cref="DateTime"/>.</returns>
    public static string ToUnixString(this DateTime dt) =>
        ((dt.ToFileTimeUtc() - 116444736000000000) / 10000000).ToString("x", CultureInfo.InvariantCulture);

    /// <summary>
    /// Converts a specified year, week number, and day of the week to a <see cref="DateTime"/>.
    /// </summary>
    /// <param name="year">The year of the required DateTime.</param>
    /// <param name="week">The week number of the required DateTime in the specified year.</param>
    /// <param name="day">The day of the week.</param>
    /// <returns>
    /// A <see cref="DateTime"/> set to the date and time represented by the specified <paramref name="year"/>,
    /// <paramref name="week"/> and <paramref name="day"/>.
    /// </returns>
    /// <remarks>
    /// For details about ISO-8601: 1983, reference: Data elements
    /// and interchange formats Information interchange - Representation of dates and times,
    /// Revision of ISO 2014:1976, June 30, 1993
    /// </remarks>
    public static DateTime DateTimeFromWeekDate(int year, int week, int day)
    {
        // 4 January always falls in ISO week 1, so this is the Thursday of week 0. Adding week * 7
        // reaches the Thursday of the requested week, and day - 4 shifts from it, so day runs from
        // 1 for Monday to 7 for Sunday. Example: 2024, week 1, day 1 gives 1 January 2024.
        // Out-of-range values roll into neighbouring dates.
        DateTime firstDayInWeek = ToThursday(new DateTime(year, 1, 4)).AddDays(-7);
        return firstDayInWeek.AddDays(week * 7).AddDays(day - 4);
    }

    /// <summary>
    /// Given <paramref name="this"/>, calculates the Thursday of the same week.
    /// </summary>
    /// <param name="this">DateTime to convert.</param>
    /// <returns>The Thursday.</returns>
    public static DateTime ToThursday(this DateTime @this) => @this.AddDays(3 - @this.GetDayNumber());

    /// <summary>
    /// Given <paramref name="this"/>, moves back to the first month of the quarter in which
    /// <paramref name="this"/> resides, keeping the day and time where possible.
    /// </summary>
    /// <param name="this">The date to convert.</param>
    /// <returns>The corresponding date in the first month of the quarter.</returns>
    public static DateTime ToStartOfQuarter(this DateTime @this) => @this.AddMonths(-((@this.Month - 1) % 3));

    private static DateTime ImmDayInMonth(DateTime startMonth)
    {
        // The table is indexed by the DayOfWeek of the first of the month, with Sunday as 0, and
        // its entry is added as days.
        DayOfWeek dayOfWeek = startMonth.DayOfWeek;
        return startMonth.AddDays(DaysToWednesday[(int)dayOfWeek]);
    }

    private static int GetDaysInYear(int year) => DateTime.IsLeapYear(year) ? 366 : 365;

    /// <summary>
    /// Returns a new <see cref="DateTime"/> with the same dates and times of the
    /// specified value, but with <see cref="DateTime.Kind"/> specified as
    /// <see cref="DateTimeKind.Unspecified"/>.
    /// </summary>
    /// <param name="this">DateTime to apply method to.</param>
    /// <returns>A <see cref="DateTime"/> instance.</returns>
    public static DateTime ToUnspecified(this DateTime @this) =>
        new DateTime(@this.Year, @this.Month, @this.Day, @this.Hour,
            @this.Minute, @this.Second, @this.Millisecond, DateTimeKind.Unspecified);

    private static ReadOnlySpan<int> DaysToWednesday => new int[] { 17, 16, 15, 14, 20, 19, 18 };
}
