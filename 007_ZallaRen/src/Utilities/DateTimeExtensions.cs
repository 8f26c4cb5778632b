using ZallaRen.DateTimeCalculations;
using System;

namespace ZallaRen.Utilities
{

  /// <summary>
  /// Extension methods for the <see cref="DateTime"/> class.
  /// </summary>
  public static class DateTimeExtensions
  {
    /// <summary>
    /// Actual/actual year fraction with per-year denominators. From 2023-07-01 to 2024-07-01:
    /// 184/365 + 0 + 182/366, about 1.0. Time of day counts only when both dates fall in the same
    /// year.
    /// </summary>
    public static double YearsActualActual(this DateTime fromDate, DateTime toDate)
    {
      if (toDate.Year == fromDate.Year)
      {
        return toDate.Subtract(fromDate).TotalDays / GetDaysInYear(toDate.Year);
      }

      var daysInFromYear = GetDaysInYear(fromDate.Year);
      var firstInterval = (daysInFromYear - fromDate.DayOfYear + 1.0) / daysInFromYear;

      var daysInToYear = GetDaysInYear(toDate.Year);
      var lastInterval = (toDate.DayOfYear - 1.0) / daysInToYear;

      var yearsDifference = toDate.Year - (fromDate.Year + 1);

      return firstInterval + yearsDifference + lastInterval;
    }

    /// <summary>
    /// 30E/360 day count. Day 31 is treated as day 30, and February month-ends are left unchanged.
    /// From 2024-01-31 to 2024-03-31: 2*30 + 0 = 60.
    /// </summary>
    public static int Days30E(this DateTime fromDate, DateTime toDate)
    {
      // Treat day 31 as day 30
      if (fromDate.Day == 31)
      {
        fromDate = fromDate.AddDays(-1);
      }

      if (toDate.Day == 31)
      {
        toDate = toDate.AddDays(-1);
      }

      var days = toDate.Day - fromDate.Day;
      var months = toDate.Month - fromDate.Month;

      return (toDate.Year - fromDate.Year) * 360 + months * 30 + days;
    }

    /// <summary>
    /// Returns the next IMM date for the given date.
    /// If position is 0, finds the first IMM date on or after date; otherwise, the IMM date that many quarters further on.
    /// </summary>
    public static DateTime NextImmDate(this DateTime date, int position)
    {
      // The third month of the date's quarter: 1 to 3 map to March, 4 to 6 to June, and so on. Day
      // 1 of that month is the base for the third Wednesday.
      var startOfCurrentQuarterMonth = new DateTime(date.Year, 3 * ((date.Month - 1) / 3) + 3, 1);

      var firstImmDayInCurrentQuarter = ImmDayInMonth(startOfCurrentQuarterMonth);
      // Once the quarter's IMM date has passed, position 0 means the next quarter's IMM date. The
      // comparison includes the time of day, so a date with a time after midnight on the IMM day
      // also rolls forward.
      if (firstImmDayInCurrentQuarter < date)
      {
        position++;
      }

      if (position == 0)
      {
        return firstImmDayInCurrentQuarter;
      }

      return ImmDayInMonth(startOfCurrentQuarterMonth.AddMonths(position * 3));
    }

    /// <summary>
    /// Returns a number that represents a day of the week, based on the given date.
    /// In .Net, the day numbers are Sun = 0, Mon = 1... Sat = 6
    /// In this library, however, we expect Mon = 0, Tues = 1 ... Sat = 5, Sun = 6.
    /// </summary>
    /// <param name="this">The this.</param>
    public static int GetDayNumber(this DateTime @this)
    {
      var dayNumber = (int)@this.DayOfWeek;

      //In .Net, the day number for Sunday is 0 but we want Sunday to be the last day of week.
      //Set Sunday to 7 so that the day number can be calculated correctly for Sunday.
      //e.g. If Sunday is 31/07/2016, dayNumber should be 6.
      if (dayNumber == 0)
      {
        dayNumber = 7;
      }

      return dayNumber - 1;
    }

    public static string FormatLocalTime(this DateTime @this, string format)
    {
      return @this.ToLocalTime().ToString(format, System.Globalization.CultureInfo.CurrentCulture);
    }

    public static string FormatLocalTime(this DateTimeOffset @this, string format)
    {
      return @this.ToLocalTime().ToString(format, System.Globalization.CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Convert <see cref="DateTime"/> obj to Unix time, in hexadecimal.
    /// </summary>
    /// <param name="dt">The <see cref="DateTime"/> obj.</param>
    /// <returns>The hexadecimal Unix time representation of <see cref="DateTime"/> obj.</returns>
    public static string ToUnixString(this DateTime dt)
    {
      // The constant is the FILETIME tick count at 1970-01-01 UTC, and dividing by 10^7 converts
      // ticks to whole seconds. An Unspecified Kind is treated as local time by ToFileTimeUtc.
      return ((dt.ToFileTimeUtc() - 116444736000000000) / 10000000).ToString("x", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static DateTime DateTimeFromWeekDate(int year, int week, int day)
    {
      // ISO week 1 is the week that contains the year's first Thursday. One week is subtracted so
      // that week * 7 lands on the Thursday of the given week.
      var yearStart = ToThursday(new DateTime(year, 1, 4)).AddDays(-7);
      var firstDayOfGivenWeek = yearStart.AddDays(week * 7);
      // The day uses 1 for Monday through 7 for Sunday, so day - 4 moves from Thursday to that
      // day.
      return firstDayOfGivenWeek.AddDays(day - 4);
    }

    public static DateTime ToThursday(this DateTime @this)
    {
      // Moves to the Thursday of the same Monday-to-Sunday week, so a Sunday goes back 3 days.
      return @this.AddDays(3 - GetDayNumber(@this));
    }

    /// <summary>
    /// Returns the IMM Date (Third Wednesday) in the month containing the date.
    /// </summary>
    /// <param name="startMonth">The date used set the month.</param>
    private static DateTime ImmDayInMonth(DateTime startMonth)
    {
      var startDay = startMonth.DayOfWeek;
      // Indexed by DayOfWeek with Sunday as 0. The first of a month that is a Sunday gives 1 + 17
      // = day 18, the third Wednesday.
      return startMonth.AddDays(DaysToWednesday[(int)startDay]);
    }

    private static int GetDaysInYear(int year)
    {
      return DateTime.IsLeapYear(year) ? 366 : 365;
    }

    public static DateTime ToUnspecified(this DateTime @this)
    {
      // The tick count below a millisecond is dropped as well as the Kind.
      return new DateTime(@this.Year, @this.Month, @this.Day, @this.Hour, @this.Minute, @this.Second, @this.Millisecond, DateTimeKind.Unspecified);
    }

    private static ReadOnlySpan<int> DaysToWednesday => new int[] { 17, 16, 15, 14, 20, 19, 18 };
  }
}
