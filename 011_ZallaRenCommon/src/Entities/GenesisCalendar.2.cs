using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace ZallaRen.Common.Entities;

/// <summary>
/// Calendar that supports conversion between items and dates.
/// </summary>
public abstract class GenesisCalendar
{
    /// <summary>
    /// Number of ticks in a day
    /// </summary>
    private const long TicksPerDay = TimeSpan.TicksPerDay;

    /// <summary>
    /// Table of unused days including the day to the end of the week
    /// </summary>
    [NotNull] private int[] m_unusedDaysInWeek = Array.Empty<int>();

    /// <summary>
    /// Table of used days indexed by the index of the day of the week
    /// </summary>
    [NotNull] private int[] m_usedDaysInWeek = Array.Empty<int>();

    private int m_daysInWeek;

    /// <summary>
    /// Protected constructor
    /// </summary>
    protected GenesisCalendar()
    {
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="calendar">Calendar to copy</param>
    protected GenesisCalendar([NotNull] GenesisCalendar calendar)
    {
        ArgumentNullExceptionEx.ThrowIfNull(calendar, "calendar");

        Frequency = calendar.Frequency;
        DayMask = calendar.DayMask;
        // The lookup arrays are shared with the source calendar, not copied. They are never
        // written after InitGenesis builds them.
        m_daysInWeek = calendar.m_daysInWeek;
        m_unusedDaysInWeek = calendar.m_unusedDaysInWeek;
        m_usedDaysInWeek = calendar.m_usedDaysInWeek;
    }

    /// <summary>
    /// Initialize calendar
    /// </summary>
    /// <param name="frequency">Type of calendar</param>
    /// <param name="dayMask">Specifies which days of the week to include</param>
    protected void InitGenesis(SeriesCalendarFrequency frequency, Weekdays dayMask)
    {
        Frequency = frequency;
        DayMask = dayMask;
        m_daysInWeek = CountDaysInDayMask(dayMask);

        // A mask with no days would cause division by zero in ItemToDate and produce empty lookup
        // tables.
        if (m_daysInWeek == 0)
        {
            throw new ArgumentOutOfRangeException("dayMask", dayMask, "At least one day must be specified");
        }

        // Count days used and unused in week
        m_unusedDaysInWeek = CountUnusedDaysInWeek(dayMask);
        // This needs m_daysInWeek because the table length equals the number of used days.
        m_usedDaysInWeek = CountUsedDaysInWeek(dayMask, m_daysInWeek);
    }

    /// <summary>
    /// Standard calendar frequency
    /// </summary>
    public SeriesCalendarFrequency Frequency
    {
        get;
        private set;
    }

    /// <summary>
    /// Dominant days of the week
    /// </summary>
    public Weekdays DayMask
    {
        get;
        private set;
    }

    /// <summary>
    /// Get item from genesis date to a specified time
    /// </summary>
    /// <param name="date">Time to convert to an item</param>
    /// <returns>Item</returns>
    protected int GetItemFromGenesis(DateTime date)
    {
        // Items count periods since year 0. For example, Quarterly for May 2020 gives 2020 * 4 + 1
        // = 8081. Weekly and Daily count from DateTime.MinValue in whole days, so the time of day
        // is dropped.
        return Frequency switch
        {
            SeriesCalendarFrequency.Annual => date.Year,
            SeriesCalendarFrequency.SemiAnnual => (date.Year * 2) + ((date.Month - 1) / 6),
            SeriesCalendarFrequency.QuadMonthly => (date.Year * 3) + ((date.Month - 1) / 4),
            SeriesCalendarFrequency.Quarterly => (date.Year * 4) + ((date.Month - 1) / 3),
            SeriesCalendarFrequency.BiMonthly => (date.Year * 6) + ((date.Month - 1) / 2),
            SeriesCalendarFrequency.Monthly => (date.Year * 12) + date.Month - 1,
            SeriesCalendarFrequency.Weekly => DaysFromGenesis(date) / 7,
            SeriesCalendarFrequency.Daily => ToItem(date),
            _ => throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown frequency '{0}'", Frequency)),
        };
    }

    /// <summary>
    /// Get time from genesis date to a specified item
    /// </summary>
    /// <param name="item">Item to convert</param>
    /// <returns>Time</returns>
    protected DateTime GetTimeFromGenesis(int item)
    {
        // This caps the item before any multiplication by 7 * TicksPerDay or any year division.
        // Larger items cannot form a valid DateTime. Negative items are rejected because items
        // count forward from DateTime.MinValue.
        ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(item, 1073741823, "item");
        ArgumentOutOfRangeExceptionEx.ThrowIfNegative(item, "item");

        // Annual and monthly-style items give the first day of their period. Item 0 at Annual or
        // Monthly would ask for year 0, which DateTime rejects.
        return Frequency switch
        {
            SeriesCalendarFrequency.Annual => new DateTime(item, 1, 1),
            SeriesCalendarFrequency.SemiAnnual => new DateTime(item / 2, ((item % 2) * 6) + 1, 1),
            SeriesCalendarFrequency.QuadMonthly => new DateTime(item / 3, ((item % 3) * 4) + 1, 1),
            SeriesCalendarFrequency.Quarterly => new DateTime(item / 4, ((item % 4) * 3) + 1, 1),
            SeriesCalendarFrequency.BiMonthly => new DateTime(item / 6, ((item % 6) * 2) + 1, 1),
            SeriesCalendarFrequency.Monthly => new DateTime(item / 12, (item % 12) + 1, 1),
            SeriesCalendarFrequency.Weekly => new DateTime(item * 7 * TicksPerDay),
            SeriesCalendarFrequency.Daily => ItemToDate(item),
            _ => throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unknown frequency '{0}'", Frequency)),
        };
    }

    /// <summary>
    /// Convert a date to a daily item, skipping unused days of the week
    /// </summary>
    /// <param name="date">Time to convert</param>
    /// <returns>Item</returns>
    private int ToItem(DateTime date)
    {
        int days = DaysFromGenesis(date);
        // Both terms count from the day after genesis, so (days + 1) / 7 counts whole weeks and
        // (days + 1) % 7 is the position in the current week. Each whole week drops 7 -
        // m_daysInWeek unused days, and the table adds the unused days within the partial week. An
        // unused date maps to the same item as the last used day before it.
        return days - ((days + 1) / 7 * (7 - m_daysInWeek)) - m_unusedDaysInWeek[(days + 1) % 7];
    }

    /// <summary>
    /// Convert a daily item to a date, adding back unused days of the week
    /// </summary>
    /// <param name="item">Item to convert</param>
    /// <returns>Time</returns>
    private DateTime ItemToDate(int item)
    {
        // This is the inverse of ToItem. Whole weeks hold m_daysInWeek items each and add back 7 -
        // m_daysInWeek skipped days. For example, with 5 used days, item 9 gives (10 / 5) * 2 = 4
        // skipped days.
        int skippedInWholeWeeks = (item + 1) / m_daysInWeek * (7 - m_daysInWeek);
        // The used-day table gives the unused days that come before the used day at this position
        // in the week. Its length is m_daysInWeek, so the modulo keeps the index in range.
        int skippedInWeek = m_usedDaysInWeek[(item + 1) % m_daysInWeek];
        return new DateTime((item + skippedInWholeWeeks + skippedInWeek) * TicksPerDay);
    }

    /// <summary>
    /// Number of days for which there is data in a week
    /// </summary>
    protected int DaysInWeek => m_daysInWeek;

    /// <summary>
    /// Count set bits in day mask
    /// </summary>
    /// <param name="dayMask">Days to count</param>
    /// <returns>Number of set bits</returns>
    public static int CountDaysInDayMask(Weekdays dayMask)
    {
        int count = 0;
        for (int i = 0; i < 7; ++i)
        {
            // Bit i of the mask is taken as the weekday i days after the genesis day. The tables
            // are indexed the same way.
            int mask = 1 << i;
            if ((dayMask & (Weekdays)mask) != 0)
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// Convert from .NET DayOfWeek to Genesis Weekday enumeration
    /// </summary>
    /// <param name="day">Day to convert</param>
    /// <returns>Converted day</returns>
    public static Weekdays DayOfWeekToWeekday(DayOfWeek day)
    {
        return day switch
        {
            DayOfWeek.Sunday => Weekdays.Sunday,
            DayOfWeek.Monday => Weekdays.Monday,
            DayOfWeek.Tuesday => Weekdays.Tuesday,
            DayOfWeek.Wednesday => Weekdays.Wednesday,
            DayOfWeek.Thursday => Weekdays.Thursday,
            DayOfWeek.Friday => Weekdays.Friday,
            DayOfWeek.Saturday => Weekdays.Saturday,
            _ => throw new ArgumentOutOfRangeException("day")
        };
    }

    /// <summary>
    /// Get number of days from genesis to time
    /// </summary>
    /// <param name="date"></param>
    /// <returns>Days</returns>
    private static int DaysFromGenesis(DateTime date)
    {
        // The result is whole days since DateTime.MinValue. The maximum date, about 3.65 million
        // days, fits in an int.
        return (int)(date.Ticks / TicksPerDay);
    }

    /// <summary>
    /// Find unused days in week
    /// </summary>
    /// <param name="dayMask">Days to count</param>
    /// <returns>Table of unused days indexed by current weekday, includes current day</returns>
    private static int[] CountUnusedDaysInWeek(Weekdays dayMask)
    {
        var table = new int[7];
        int count = 0;

        for (int i = 0; i < 7; ++i)
        {
            int mask = 1 << i;
            if ((dayMask & (Weekdays)mask) == 0)
            {
                ++count;
            }
            // The entry includes day i itself, so table[i] counts unused days among positions
            // 0..i.
            table[i] = count;
        }

        return table;
    }

    /// <summary>
    /// Find table of used days
    /// </summary>
    /// <param name="dayMask">Days to count</param>
    /// <param name="weekDays">Number of days in week</param>
    /// <returns>
    /// Table of skipped days indexed by the index of the day of the week
    /// </returns>
    private static int[] CountUsedDaysInWeek(Weekdays dayMask, int weekDays)
    {
        var table = new int[weekDays];

        int skip = 0;
        int count = 0;

        for (int i = 0; i < 7; ++i)
        {
            int mask = 1 << i;
            if ((dayMask & (Weekdays)mask) == 0)
            {
                ++skip;
            }
            else
            {
                // The entry is the number of unused days before the count-th used day. ItemToDate
                // adds it to the item offset.
                table[count] = skip;
                ++count;
            }
        }

        return table;
    }
}
