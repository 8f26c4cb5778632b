/*
 * Maps a date onto index ranges of a series calendar for the performance analysis. The
 * period-to-date finders build the year, quarter, month or Monday-based week holding the date and
 * cap its end at the time one step past the calendar's last index. They then return the first and
 * last calendar index inside that span. The periods-back finders move the date back by a number of
 * periods and return only the first index from there up to the day after the date.
 * PerformanceAnalysis converts these absolute indices into offsets.
 */
using System;
using System.Globalization;
using ZallaRen.Collections;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Performance
  {
  public static class PerformanceDateFunctions
    {
    public static Pair<Int32, Int32> FindYearForDate(DateTime date, SeriesCalendar calendar)
      {
      // endDate is the time one step past the last index; capping the period end there keeps the
      // span inside the calendar.
      var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
      var startTime = new DateTime(date.Year, 1, 1);
      var endTime = new DateTime(date.Year + 1, 1, 1);
      if (endTime > endDate)
        endTime = endDate;
      // The same span is queried twice: the call with true fills the start index and the one with
      // false the end index, returned as First and Second.
      calendar.GetIndexInTimeSpan(startTime, endTime, true, out Int32 startPeriodAtIndex);
      calendar.GetIndexInTimeSpan(startTime, endTime, false, out Int32 endPeriodAtIndex);
      return new Pair<Int32, int>(startPeriodAtIndex, endPeriodAtIndex);
      }

    public static Pair<Int32, Int32> FindQuarterForDate(DateTime date, SeriesCalendar calendar)
      {
      var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
      // Rounds the month down to its quarter's first month: month 5 gives (4 / 3) * 3 + 1 = 4, and
      // month 12 gives (11 / 3) * 3 + 1 = 10.
      var quarterMonth = ((date.Month - 1) / 3) * 3 + 1;
      var startTime = new DateTime(date.Year, quarterMonth, 1);
      var endTime = startTime.AddMonths(3);
      if (endTime > endDate)
        endTime = endDate;
      calendar.GetIndexInTimeSpan(startTime, endTime, true, out Int32 startPeriodAtIndex);
      calendar.GetIndexInTimeSpan(startTime, endTime, false, out Int32 endPeriodAtIndex);
      return new Pair<Int32, int>(startPeriodAtIndex, endPeriodAtIndex);
      }

    public static Pair<Int32, Int32> FindMonthForDate(DateTime date, SeriesCalendar calendar)
      {
      var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
      var startTime = new DateTime(date.Year, date.Month, 1);
      var endTime = startTime.AddMonths(1);
      if (endTime > endDate)
        endTime = endDate;
      calendar.GetIndexInTimeSpan(startTime, endTime, true, out Int32 startPeriodAtIndex);
      calendar.GetIndexInTimeSpan(startTime, endTime, false, out Int32 endPeriodAtIndex);
      return new Pair<Int32, int>(startPeriodAtIndex, endPeriodAtIndex);
      }

    public static Pair<Int32, Int32> FindWeekForDate(DateTime date, SeriesCalendar calendar)
      {
      var endDate = calendar.GetTimeFromIndex(calendar.StartIndex + calendar.Count);
      // Weeks start on Monday and span seven days.
      var startTime = FindStartOfWeekForDate(date);
      var endTime = startTime.AddDays(7.0);
      if (endTime > endDate)
        endTime = endDate;
      calendar.GetIndexInTimeSpan(startTime, endTime, true, out Int32 startPeriodAtIndex);
      calendar.GetIndexInTimeSpan(startTime, endTime, false, out Int32 endPeriodAtIndex);
      return new Pair<Int32, int>(startPeriodAtIndex, endPeriodAtIndex);
      }

    public static Int32 FindYearsBackFromDate(DateTime date, Int32 count, SeriesCalendar calendar)
      {
      DateTime startTime;
      try
        {
        // AddYears throws when the result leaves DateTime's range, for example for a very large
        // count. It is rethrown as InvalidDateRangeException, which PreCalculation reports on each
        // task.
        startTime = date.Date.AddYears(-count);
        }
      catch (ArgumentOutOfRangeException e)
        {
        throw new InvalidDateRangeException(String.Format(CultureInfo.CurrentCulture, "The value {0} for Years back is too small", -count), e);
        }
      // The span ends a day after the date, so an entry on the date itself still counts; only the
      // first index in the span is returned.
      calendar.GetIndexInTimeSpan(startTime, date.AddDays(1), true, out Int32 periodXbackTOindex);
      return periodXbackTOindex;
      }

    public static Int32 FindQuartersBackFromDate(DateTime date, Int32 count, SeriesCalendar calendar)
      {
      DateTime startTime;
      try
        {
        // A quarter is three months, so a count of 2 steps back six months.
        startTime = date.Date.AddMonths(-3 * count);
        }
      catch (ArgumentOutOfRangeException e)
        {
        throw new InvalidDateRangeException(String.Format(CultureInfo.CurrentCulture, "The value {0} for Quarters back is too small", -count), e);
        }
      calendar.GetIndexInTimeSpan(startTime, date.AddDays(1), true, out Int32 periodXbackTOindex);
      return periodXbackTOindex;
      }

    public static Int32 FindMonthsBackFromDate(DateTime date, Int32 count, SeriesCalendar calendar)
      {
      DateTime startTime;
      try
        {
        startTime = date.Date.AddMonths(-count);
        }
      catch (ArgumentOutOfRangeException e)
        {
        throw new InvalidDateRangeException(String.Format(CultureInfo.CurrentCulture, "The value {0} for Months back is too small", -count), e);
        }
      calendar.GetIndexInTimeSpan(startTime, date.AddDays(1), true, out Int32 periodXbackTOindex);
      return periodXbackTOindex;
      }

    public static Int32 FindWeeksBackFromDate(DateTime date, Int32 count, SeriesCalendar calendar)
      {
      DateTime startTime;
      try
        {
        startTime = date.Date.AddDays(-7 * count);
        }
      catch (ArgumentOutOfRangeException e)
        {
        throw new InvalidDateRangeException(String.Format(CultureInfo.CurrentCulture, "The value {0} for Weeks back is too small", -count), e);
        }
      calendar.GetIndexInTimeSpan(startTime, date.AddDays(1), true, out Int32 periodXbackTOindex);
      return periodXbackTOindex;
      }

    #region Helper functions

    /// <summary>
    /// Steps back one day at a time, at most six times; a Monday is returned unchanged, keeping its
    /// time of day.
    /// </summary>
    private static DateTime FindStartOfWeekForDate(DateTime date)
      {
      while (date.DayOfWeek != DayOfWeek.Monday)
        date = date.AddDays(-1.0);
      return date;
      }

    #endregion Helper functions
    }
  }
