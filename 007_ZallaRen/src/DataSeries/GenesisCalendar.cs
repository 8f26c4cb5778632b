/*
 * Converts dates to integer item numbers and back for a series frequency, counting from DateTime
 * tick zero (0001-01-01). Month-based and annual items are the year times the periods per year
 * plus the period within the year. Weekly items are seven-day blocks of elapsed days. Daily items
 * count only days whose bit is set in DayMask. A derived class calls InitGenesis to build the
 * lookup tables the daily conversions read, then uses GetItemFromGenesis and GetTimeFromGenesis as
 * inverse mappings.
 */
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.DataSeries {

    public abstract class GenesisCalendar {

        /// <summary>
        /// Leaves the tables empty and the day count at zero, so InitGenesis has to run before any
        /// daily conversion, which indexes the tables and divides by the day count.
        /// </summary>
        protected GenesisCalendar() {
            m_unusedDaysInWeek = System.Array.Empty<int>();
            m_usedDaysInWeek = System.Array.Empty<int>();
        }

        /// <summary>
        /// The tables are shared by reference with the source calendar, which works because nothing
        /// here writes to them after InitGenesis builds them.
        /// </summary>
        [SuppressMessage("Style", "IDE0002")]
        [SuppressMessage("Style", "IDE0004")]
        protected GenesisCalendar(GenesisCalendar calendar) {
            System.ArgumentNullExceptionEx.ThrowIfNull(calendar, nameof(calendar));
            this.Frequency = calendar.Frequency;
            this.DayMask = calendar.DayMask;
            this.m_daysInWeek = calendar.m_daysInWeek;
            this.m_unusedDaysInWeek = calendar.m_unusedDaysInWeek;
            this.m_usedDaysInWeek = calendar.m_usedDaysInWeek;
        }

        /// <summary>
        /// A mask with none of its low seven bits set is rejected, since a daily calendar would
        /// then have no day to count.
        /// </summary>
        protected void InitGenesis(SeriesCalendarFrequency frequency, Weekdays dayMask) {
            this.Frequency = frequency;
            this.DayMask = dayMask;
            this.m_daysInWeek = CountDaysInDayMask(dayMask);
            if (this.m_daysInWeek == 0) {
                throw new System.ArgumentOutOfRangeException(nameof(dayMask), dayMask, "At least one day must be specified");
            }
            this.m_unusedDaysInWeek = CountUnusedDaysInWeek(dayMask);
            this.m_usedDaysInWeek = CountUsedDaysInWeek(dayMask, this.m_daysInWeek);
        }

        public SeriesCalendarFrequency Frequency { get; private set; }

        public Weekdays DayMask { get; private set; }

        /// <summary>
        /// For SemiAnnual, August 2023 gives 2023 * 2 + (8 - 1) / 6 = 4047. The other month-based
        /// cases work the same way with 3, 4, 6 or 12 periods per year, and the time of day is
        /// ignored.
        /// </summary>
        protected int GetItemFromGenesis(System.DateTime date) {
            switch (Frequency) {
                case SeriesCalendarFrequency.Annual:
                    return date.Year;
                case SeriesCalendarFrequency.SemiAnnual:
                    return date.Year * 2 + (date.Month - 1) / 6;
                case SeriesCalendarFrequency.QuadMonthly:
                    return date.Year * 3 + (date.Month - 1) / 4;
                case SeriesCalendarFrequency.Quarterly:
                    return date.Year * 4 + (date.Month - 1) / 3;
                case SeriesCalendarFrequency.BiMonthly:
                    return date.Year * 6 + (date.Month - 1) / 2;
                case SeriesCalendarFrequency.Monthly:
                    return date.Year * 12 + (date.Month - 1);
                case SeriesCalendarFrequency.Weekly:
                    return DaysFromGenesis(date) / 7;
                case SeriesCalendarFrequency.Daily: {
                    int days = DaysFromGenesis(date);
                    // Position p = (days + 1) % 7 selects bit p of the mask. Each of the (days +
                    // 1) / 7 full weeks drops 7 - n unused days, and the table drops the unused
                    // days at positions 0..p of the current week. With bits 1 to 5 set, days = 8
                    // gives p = 2 and one week, so 8 - 2 - 1 = 5.
                    return days - (days + 1) / 7 * (7 - this.m_daysInWeek) - this.m_unusedDaysInWeek[(days + 1) % 7];
                }
                default:
                    throw new System.ArgumentException(
                        string.Format(
                            System.Globalization.CultureInfo.InvariantCulture,
                            "Unknown frequency '{0}'", Frequency));
            }
        }

        /// <summary>
        /// Returns the first instant of the item's period. Negative items and items above
        /// int.MaxValue / 2 are rejected before any arithmetic.
        /// </summary>
        protected System.DateTime GetTimeFromGenesis(int item) {
            System.ArgumentOutOfRangeExceptionEx.ThrowIfGreaterThan(
                item, int.MaxValue / 2, nameof(item));
            System.ArgumentOutOfRangeExceptionEx.ThrowIfNegative(item, nameof(item));
            switch (Frequency) {
                case SeriesCalendarFrequency.Annual:
                    return new System.DateTime(item, 1, 1);
                case SeriesCalendarFrequency.SemiAnnual:
                    return new System.DateTime(item / 2, item % 2 * 6 + 1, 1);
                case SeriesCalendarFrequency.QuadMonthly:
                    return new System.DateTime(item / 3, item % 3 * 4 + 1, 1);
                case SeriesCalendarFrequency.Quarterly:
                    return new System.DateTime(item / 4, item % 4 * 3 + 1, 1);
                case SeriesCalendarFrequency.BiMonthly:
                    return new System.DateTime(item / 6, item % 6 * 2 + 1, 1);
                case SeriesCalendarFrequency.Monthly:
                    return new System.DateTime(item / 12, item % 12 + 1, 1);
                case SeriesCalendarFrequency.Weekly:
                    return new System.DateTime(item * 7 * TicksPerDay);
                case SeriesCalendarFrequency.Daily: {
                    // Item + 1 splits into whole weeks of n used days, each adding back 7 - n
                    // unused ones, plus a slot whose preceding unused days come from the table.
                    // Item 5 with bits 1 to 5 set: 6 / 5 = 1 week adds 2, slot 1 adds 1, so day 5
                    // + 2 + 1 = 8.
                    int days = (item + 1) / this.m_daysInWeek * (7 - this.m_daysInWeek);
                    int day = (item + 1) % this.m_daysInWeek;
                    int skipped = this.m_usedDaysInWeek[day];
                    return new System.DateTime((item + days + skipped) * TicksPerDay);
                }
                default:
                    throw new System.ArgumentException(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture,
                                      "Unknown frequency '{0}'", Frequency));
            }
        }

        protected int DaysInWeek {
            get { return this.m_daysInWeek; }
        }

        /// <summary>
        /// Only the low seven bits are examined; higher bits don't count.
        /// </summary>
        public static int CountDaysInDayMask(Weekdays dayMask) {
            int count = 0;
            for (int shift = 0; shift < 7; ++shift) {
                int item = 1 << shift;
                if ((dayMask & (Weekdays)item) != 0) {
                    ++count;
                }
            }
            return count;
        }

        public static Weekdays DayOfWeekToWeekday(System.DayOfWeek day) {
            Weekdays weekday;
            switch (day) {
                case System.DayOfWeek.Sunday:
                    weekday = Weekdays.Sunday;
                    break;
                case System.DayOfWeek.Monday:
                    weekday = Weekdays.Monday;
                    break;
                case System.DayOfWeek.Tuesday:
                    weekday = Weekdays.Tuesday;
                    break;
                case System.DayOfWeek.Wednesday:
                    weekday = Weekdays.Wednesday;
                    break;
                case System.DayOfWeek.Thursday:
                    weekday = Weekdays.Thursday;
                    break;
                case System.DayOfWeek.Friday:
                    weekday = Weekdays.Friday;
                    break;
                case System.DayOfWeek.Saturday:
                    weekday = Weekdays.Saturday;
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(day));
            }
            return weekday;
        }

        /// <summary>
        /// Whole days since tick zero, with the time of day truncated.
        /// </summary>
        private static int DaysFromGenesis(System.DateTime date) => (int) (date.Ticks / TicksPerDay);

        /// <summary>
        /// Entry i counts the unset bits among positions 0 to i inclusive. With bits 1 to 5 set
        /// this gives 1,1,1,1,1,1,2.
        /// </summary>
        private static int[] CountUnusedDaysInWeek(Weekdays dayMask) {
            int[] unusedDaysInWeek = new int[7];
            int days = 0;
            for (int i = 0; i < 7; ++i) {
                int item = 1 << i;
                if ((dayMask & (Weekdays)item) == 0) {
                    ++days;
                }
                unusedDaysInWeek[i] = days;
            }
            return unusedDaysInWeek;
        }

        /// <summary>
        /// Has one entry per set bit, in bit order, holding how many unset positions precede that
        /// bit. weekDays must equal the mask's day count, or the indexing overruns or leaves
        /// entries unfilled.
        /// </summary>
        private static int[] CountUsedDaysInWeek(Weekdays dayMask, int weekDays) {
            int[] usedDaysInWeek = new int[weekDays];
            int days = 0;
            int index = 0;
            for (int i = 0; i < 7; ++i) {
                int item = 1 << i;
                if ((dayMask & (Weekdays)item) != 0) {
                    usedDaysInWeek[index] = days;
                    ++index;
                }
                else {
                    ++days;
                }
            }
            return usedDaysInWeek;
        }

        private const long TicksPerDay = System.TimeSpan.TicksPerDay;

        private int[] m_unusedDaysInWeek;

        private int[] m_usedDaysInWeek;

        /// <summary>
        /// Used days per week, 1 to 7 once InitGenesis succeeds.
        /// </summary>
        private int m_daysInWeek;

    }

}
