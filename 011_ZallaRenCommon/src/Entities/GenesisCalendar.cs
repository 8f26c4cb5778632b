using System.Globalization;
using System.Runtime.CompilerServices;

namespace ZallaRen.Common.Entities;

/// <summary>
///     Implements a genesis-based calendar.
/// </summary>
/// <remarks>
///     <para>
///         See <see href="http://en.wikipedia.org/wiki/Genesis_0" /> for a description of a genesis-based calendar. The
///         actual implementation here
///         covers the basic genesis calendar concepts, it adds eight standard frequencies that can be encoded into a 32 bit
///         integer and a
///         Gregorian calendar as
///         the base calendar.
///     </para>
///     <para>
///         The built in calendars are:
///         <list type="table">
///             <listheader>
///                 <term>Name</term>
///                 <description>Item type</description>
///             </listheader>
///             <item>
///                 <term>Annual</term>
///                 <description>32 bit integer -  the year</description>
///             </item>
///             <item>
///                 <term>SemiAnnual</term>
///                 <description>32 bit integer - two times the year plus semi-annual index 0 or 1</description>
///             </item>
///             <item>
///                 <term>QuadMonthly</term>
///                 <description>32 bit integer - three times the year plus quad-monthly index 0 to 2</description>
///             </item>
///             <item>
///                 <term>Quarterly</term>
///                 <description>32 bit integer - four times the year plus quarterly index 0 to 3</description>
///             </item>
///             <item>
///                 <term>BiMonthly</term>
///                 <description>32 bit integer - six times the year plus bi-monthly index 0 to 5</description>
///             </item>
///             <item>
///                 <term>Monthly</term>
///                 <description>32 bit integer -  12 times the year plus monthly index 0 to 11</description>
///             </item>
///             <item>
///                 <term>Weekly</term>
///                 <description>32 bit integer -  the number of weeks since 1-1-1</description>
///             </item>
///             <item>
///                 <term>Daily</term>
///                 <description>32 bit integer -  the number of days in the day mask since 1-1-1</description>
///             </item>
///         </list>
///     </para>
/// </remarks>
public abstract class GenesisCalendar
{
    /// <summary>
    /// 24 * 60 * 60 * 10,000,000 ticks of 100 ns.
    /// </summary>
    private const long TicksPerDay = 864000000000L;
    private int m_daysInWeek;
    /// <summary>
    /// Seven entries indexed by DayOfWeek value (Sunday 0): the count of unused days up to and
    /// including that day.
    /// </summary>
    private int[] m_unusedDaysInWeek;

    /// <summary>
    /// One entry per used day, in DayOfWeek order: the count of unused days before it in the week.
    /// </summary>
    private int[] m_usedDaysInWeek;

    /// <summary>
    ///     Initializes a new instance of the <see cref="GenesisCalendar" /> class.
    /// </summary>
    protected GenesisCalendar()
    {
        m_unusedDaysInWeek = [];
        m_usedDaysInWeek = [];
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="GenesisCalendar" /> class.
    /// </summary>
    /// <param name="calendar">The calendar.</param>
    /// <exception cref="System.ArgumentNullException"> </exception>
    protected GenesisCalendar(GenesisCalendar calendar)
    {
        ArgumentNullExceptionEx.ThrowIfNull(calendar, nameof(calendar));
        Frequency = calendar.Frequency;
        DayMask = calendar.DayMask;
        m_daysInWeek = calendar.m_daysInWeek;
        // The lookup arrays are shared with the source calendar, not copied. Nothing here changes
        // them after InitGenesis.
        m_unusedDaysInWeek = calendar.m_unusedDaysInWeek;
        m_usedDaysInWeek = calendar.m_usedDaysInWeek;
    }

    /// <summary>
    ///     Gets the frequency of the genesis calendar.
    /// </summary>
    public SeriesCalendarFrequency Frequency { get; private set; }

    /// <summary>
    ///     Gets the day mask representing valid days in a calendar week.
    /// </summary>
    /// <value>The day mask.</value>
    public Weekdays DayMask { get; private set; }

    /// <summary>
    ///     Initializes this genesis calendar
    /// </summary>
    /// <param name="frequency">The frequency.</param>
    /// <param name="dayMask">The day mask.</param>
    protected void InitGenesis(SeriesCalendarFrequency frequency, Weekdays dayMask)
    {
        Frequency = frequency;
        DayMask = dayMask;
        m_daysInWeek = CountDaysInDayMask(dayMask);
        // Only the low seven bits count. A mask without any of them would make the Daily case of
        // GetTimeFromGenesis divide by zero.
        if (m_daysInWeek == 0)
        {
            throw new System.ArgumentOutOfRangeException(nameof(dayMask), dayMask,
                "At least one day must be specified");
        }

        m_unusedDaysInWeek = CountUnusedDaysInWeek(dayMask);
        m_usedDaysInWeek = CountUsedDaysInWeek(dayMask, m_daysInWeek);
    }

    /// <summary>
    ///     Gets a index based on the frequency.
    /// </summary>
    /// <param name="date">The date.</param>
    protected int GetItemFromGenesis(DateTime date)
    {
        switch (Frequency)
        {
            case SeriesCalendarFrequency.Annual:
                return date.Year;
            case SeriesCalendarFrequency.SemiAnnual:
                // Example: July 2024 gives 2024 * 2 + 1 = 4049.
                return date.Year * 2 + (date.Month - 1) / 6;
            case SeriesCalendarFrequency.QuadMonthly:
                return date.Year * 3 + (date.Month - 1) / 4;
            case SeriesCalendarFrequency.Quarterly:
                return date.Year * 4 + (date.Month - 1) / 3;
            case SeriesCalendarFrequency.BiMonthly:
                return date.Year * 6 + (date.Month - 1) / 2;
            case SeriesCalendarFrequency.Monthly:
                // Example: May 2024 gives 2024 * 12 + 4 = 24292.
                return date.Year * 12 + date.Month - 1;
            case SeriesCalendarFrequency.Weekly:
                // Day 0 is 0001-01-01, a Monday, so weeks run Monday to Sunday.
                return DaysFromGenesis(date) / 7;
            case SeriesCalendarFrequency.Daily:
                var days = DaysFromGenesis(date);
                // (days + 1) % 7 equals the DayOfWeek value, so the tables are indexed by weekday
                // and whole weeks are counted from Sunday. An unused day gets the index of the
                // nearest earlier used day. With bits 1 to 5 set, day 7 (a Monday) gives 7 - 1 * 2
                // - 1 = 4. Day 4 (a Friday) and days 5 and 6 all give 3.
                return days - (days + 1) / 7 * (7 - m_daysInWeek) - m_unusedDaysInWeek[(days + 1) % 7];
            default:
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Unknown frequency '{0}'", Frequency));
        }
    }

    /// <summary>
    ///     Gets the time from an index.
    /// </summary>
    /// <param name="item">The item.</param>
    protected DateTime GetTimeFromGenesis(int item)
    {
        // Only items 0 to 1073741823 pass. An item whose year falls outside 1 to 9999, such as
        // Annual item 0, throws from the DateTime constructor.
        ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(item, 1073741823, nameof(item));
        ArgumentOutOfRangeExceptionEx.ThrowIfNegative(item, nameof(item));

        switch (Frequency)
        {
            case SeriesCalendarFrequency.Annual:
                return new DateTime(item, 1, 1);
            case SeriesCalendarFrequency.SemiAnnual:
                return new DateTime(item / 2, item % 2 * 6 + 1, 1);
            case SeriesCalendarFrequency.QuadMonthly:
                return new DateTime(item / 3, item % 3 * 4 + 1, 1);
            case SeriesCalendarFrequency.Quarterly:
                return new DateTime(item / 4, item % 4 * 3 + 1, 1);
            case SeriesCalendarFrequency.BiMonthly:
                return new DateTime(item / 6, item % 6 * 2 + 1, 1);
            case SeriesCalendarFrequency.Monthly:
                return new DateTime(item / 12, item % 12 + 1, 1);
            case SeriesCalendarFrequency.Weekly:
                // Returns the Monday that starts the week, matching GetItemFromGenesis.
                return new DateTime(item * 7 * TicksPerDay);
            case SeriesCalendarFrequency.Daily:
                // Inverse of the Daily case: adds back the unused days of completed weeks and
                // those before the used day. With bits 1 to 5 set, item 4 gives shift (5 / 5) * 2
                // = 2 and modulus 0, so m_usedDaysInWeek[0] = 1 and the day is 4 + 2 + 1 = 7.
                var shift = (item + 1) / m_daysInWeek * (7 - m_daysInWeek);
                var modulus = (item + 1) % m_daysInWeek;
                var unusedDays = m_usedDaysInWeek[modulus];
                return new DateTime((item + shift + unusedDays) * TicksPerDay);
            default:
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Unknown frequency '{0}'", Frequency));
        }
    }

    /// <summary>
    ///     Gets the number of days in a week.
    /// </summary>
    protected int DaysInWeek => m_daysInWeek;

    /// <summary>
    ///     Counts the days in a day-in-week mask.
    /// </summary>
    /// <param name="dayMask">The day mask.</param>
    /// <returns>The number of days in mask</returns>
    public static int CountDaysInDayMask(Weekdays dayMask)
    {
        // Only bits 0 to 6 are counted, and higher bits are ignored.
        var daysOfWeek = 0;
        for (var i = 0; i < 7; i++)
        {
            var day = 1 << i;
            if (((int) dayMask & day) != 0)
            {
                daysOfWeek++;
            }
        }

        return daysOfWeek;
    }

    /// <summary>
    ///     Converts a day of week into a weekday.
    /// </summary>
    /// <param name="day">The day.</param>
    /// <returns>A Weekday instance</returns>
    /// <exception cref="System.ArgumentOutOfRangeException"> </exception>
    public static Weekdays DayOfWeekToWeekday(DayOfWeek day)
    {
        Weekdays weekday;
        switch (day)
        {
            case DayOfWeek.Sunday:
                weekday = Weekdays.Sunday;
                break;
            case DayOfWeek.Monday:
                weekday = Weekdays.Monday;
                break;
            case DayOfWeek.Tuesday:
                weekday = Weekdays.Tuesday;
                break;
            case DayOfWeek.Wednesday:
                weekday = Weekdays.Wednesday;
                break;
            case DayOfWeek.Thursday:
                weekday = Weekdays.Thursday;
                break;
            case DayOfWeek.Friday:
                weekday = Weekdays.Friday;
                break;
            case DayOfWeek.Saturday:
                weekday = Weekdays.Saturday;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(day));
        }

        return weekday;
    }

    private static int DaysFromGenesis(DateTime date)
    {
        // Truncates to whole days, so the time of day never affects an index.
        return (int) (date.Ticks / TicksPerDay);
    }

    /// <summary>
    /// Example with bits 1 to 5 set: [1, 1, 1, 1, 1, 1, 2].
    /// </summary>
    private static int[] CountUnusedDaysInWeek(Weekdays dayMask)
    {
        var result = new int[7];
        var unusedDays = 0;
        for (var i = 0; i < 7; i++)
        {
            var day = 1 << i;
            if (((int) dayMask & day) == 0)
            {
                unusedDays++;
            }

            result[i] = unusedDays;
        }

        return result;
    }

    /// <summary>
    /// Example with bits 1 to 5 set: [1, 1, 1, 1, 1]. weekDays must equal the number of set low
    /// bits for the array to be filled exactly.
    /// </summary>
    private static int[] CountUsedDaysInWeek(Weekdays dayMask, int weekDays)
    {
        var result = new int[weekDays];
        var unusedDays = 0;
        var index = 0;
        for (var i = 0; i < 7; i++)
        {
            var day = 1 << i;
            if (((int) dayMask & day) != 0)
            {
                result[index] = unusedDays;
                index++;
            }
            else
            {
                unusedDays++;
            }
        }

        return result;
    }
}
