/*
 * Checks how SeriesCalendar maps indices to dates for business-day and period frequencies. It also
 * covers calendars merged from several series and explicit skip ranges. Further tests cover the
 * helpers that count weekday masks, map DayOfWeek to Weekdays, round masks to well-known weeks and
 * estimate a frequency from dates. Calendars start on Monday 1 January 2024 unless a test gives
 * another start.
 */
using System;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using Xunit;

namespace Belnetor.Tests.Common;

public class CalendarTests
{
    /// <summary>
    /// 1 January 2024 is a Monday, so business-day indices line up with weekdays from index 0.
    /// </summary>
    private static readonly DateTime Monday = new(2024, 1, 1);

    [Fact]
    public void DailyBusinessCalendarStepsOverWeekends()
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.MondayToFriday, Monday, 0, 10);

        Assert.Equal(new DateTime(2024, 1, 5), calendar.GetTimeFromIndex(4));
        // Index 4 is Friday 5 January, and index 5 skips the weekend to Monday 8 January.
        Assert.Equal(new DateTime(2024, 1, 8), calendar.GetTimeFromIndex(5));
        Assert.Equal(5, calendar.GetIndexFromTime(new DateTime(2024, 1, 8)));
        // The span from Saturday 6 to Tuesday 9 January contains index 5, the first working day in
        // it.
        Assert.True(calendar.GetIndexInTimeSpan(new DateTime(2024, 1, 6), new DateTime(2024, 1, 9), true, out var first));
        Assert.Equal(5, first);
        // A span of weekend days only contains no index, so the lookup fails.
        Assert.False(calendar.GetIndexInTimeSpan(new DateTime(2024, 1, 6), new DateTime(2024, 1, 7), true, out _));
    }

    [Fact]
    public void DailyCalendarStartingOnAWeekendStartsOnTheNextWorkingDay()
    {
        var calendar = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.MondayToFriday, new DateTime(2024, 1, 6), 0, 10);

        // A Saturday start moves on to Monday 8 January, and index 0 maps there.
        Assert.Equal(new DateTime(2024, 1, 8), calendar.StartDate);
        Assert.Equal(calendar.StartDate, calendar.GetTimeFromIndex(0));
        Assert.Equal(0, calendar.GetIndexFromTime(calendar.StartDate));
    }

    [Theory]
    [InlineData(SeriesCalendarFrequency.Monthly, 13, 2025, 2, 1)]
    [InlineData(SeriesCalendarFrequency.Quarterly, 5, 2025, 4, 1)]
    [InlineData(SeriesCalendarFrequency.Annual, 3, 2027, 1, 1)]
    [InlineData(SeriesCalendarFrequency.Weekly, 2, 2024, 1, 15)]
    public void PeriodCalendarsMapIndexesToPeriodStarts(SeriesCalendarFrequency frequency, int index, int year, int month, int day)
    {
        var calendar = new SeriesCalendar(frequency, Weekdays.FullWeek, Monday, 0, 20);
        var start = new DateTime(year, month, day);

        // From January 2024: monthly index 13 is February 2025, quarterly 5 is April 2025, annual
        // 3 is 2027, and weekly 2 is 15 January.
        Assert.Equal(start, calendar.GetTimeFromIndex(index));
        // Any day within the period maps back to the period's index.
        Assert.Equal(index, calendar.GetIndexFromTime(start.AddDays(2)));
    }

    [Fact]
    public void MergedCalendarsKeepTheDaysOfAllOrAnySeries()
    {
        var weekdays = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.MondayToFriday, Monday, 0, 10);
        var sundayToThursday = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.SundayToThursday, Monday, 0, 10);

        var all = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.FullWeek, SeriesCalendarMergeMode.AvailableInAll, new[] { weekdays, sundayToThursday });
        var any = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.FullWeek, SeriesCalendarMergeMode.AvailableInAny, new[] { weekdays, sundayToThursday });
        var none = new SeriesCalendar(SeriesCalendarFrequency.Daily, Weekdays.FullWeek, SeriesCalendarMergeMode.None, new[] { weekdays, sundayToThursday });

        // AvailableInAll intersects the masks, giving Monday to Thursday. AvailableInAny joins
        // them, giving Sunday to Friday. None keeps the given FullWeek.
        Assert.Equal(Weekdays.MondayToFriday & Weekdays.SundayToThursday, all.DayMask);
        Assert.Equal(Weekdays.MondayToFriday | Weekdays.SundayToThursday, any.DayMask);
        Assert.Equal(Weekdays.FullWeek, none.DayMask);
    }

    [Fact]
    public void ExplicitSkipRangesLeaveGapsInTheMergedCalendar()
    {
        var monthly = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, Monday, 0, 12);
        var skip = new DataRange<DateTime>(new DateTime(2024, 3, 1), new DateTime(2024, 4, 30));

        // March and April 2024 are taken out of the merged monthly calendar.
        var merged = new SeriesCalendar(SeriesCalendarFrequency.Monthly, Weekdays.FullWeek, SeriesCalendarMergeMode.FullCalendar, new[] { monthly }, new[] { skip });

        Assert.True(merged.IsTimeSkipped(new DateTime(2024, 3, 1)));
        Assert.False(merged.IsTimeSkipped(new DateTime(2024, 5, 1)));
        // Index 0 is January and 1 is February. With March and April skipped, index 2 lands on
        // May.
        Assert.Equal(new DateTime(2024, 5, 1), merged.GetTimeFromIndex(2));
    }

    [Fact]
    public void WeekdayMasksCountAndRoundToWellKnownWeeks()
    {
        Assert.Equal(5, GenesisCalendar.CountDaysInDayMask(Weekdays.MondayToFriday));
        Assert.Equal(7, GenesisCalendar.CountDaysInDayMask(Weekdays.All));
        Assert.Equal(Weekdays.Sunday, GenesisCalendar.DayOfWeekToWeekday(DayOfWeek.Sunday));
        Assert.Equal(Weekdays.Saturday, GenesisCalendar.DayOfWeekToWeekday(DayOfWeek.Saturday));

        // Monday and Wednesday fit within Monday to Friday, and Sunday and Monday fit within
        // Sunday to Thursday. Friday to Sunday fits neither, so it becomes the full week.
        Assert.Equal(Weekdays.MondayToFriday, FrequencyEstimator.ConvertWeekdayToWellKnownCompositeValue(Weekdays.Monday | Weekdays.Wednesday));
        Assert.Equal(Weekdays.SundayToThursday, FrequencyEstimator.ConvertWeekdayToWellKnownCompositeValue(Weekdays.Sunday | Weekdays.Monday));
        Assert.Equal(Weekdays.FullWeek, FrequencyEstimator.ConvertWeekdayToWellKnownCompositeValue(Weekdays.Friday | Weekdays.Saturday | Weekdays.Sunday));
    }

    [Fact]
    public void FrequencyIsEstimatedFromTheDates()
    {
        var monthly = new[] { new DateTime(2024, 1, 1), new DateTime(2024, 2, 1), new DateTime(2024, 3, 1), new DateTime(2024, 4, 1) };
        // Five weekdays and then the next Monday, skipping 6 and 7 January, so the estimate is
        // daily with a Monday to Friday mask.
        var businessDays = new[] { Monday, Monday.AddDays(1), Monday.AddDays(2), Monday.AddDays(3), Monday.AddDays(4), Monday.AddDays(7) };

        Assert.Equal(SeriesCalendarFrequency.Monthly, FrequencyEstimator.Estimate(monthly).Frequency);
        Assert.Equal((SeriesCalendarFrequency.Daily, Weekdays.MondayToFriday), FrequencyEstimator.Estimate(businessDays));
    }
}
