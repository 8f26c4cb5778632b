/*
 * Implements the formula language's date functions on observation numbers. A date is held as the
 * index of an observation in the evaluation context's calendar, and results that are dates are
 * indexes too. Each function has a scalar form, and forms that build a collection over a start and
 * count: some use each observation's own index, others read argument vectors at the same index.
 * Private helpers turn indexes into dates and back, round a date forward to an observation, and
 * find the starts of years, quarters, months and weeks. A missing argument, or one giving no
 * observation number, yields Missing.
 */
using System;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries.FormulaLanguage;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The date functions: an observation number stands for the date of its observation in the
    /// calendar of the evaluation.
    /// </summary>
    public static partial class FormulaFunctions
    {
        #region Date helpers

        /// <summary>
        /// Returns the start time of the observation at the index in the evaluation calendar.
        /// </summary>
        private static DateTime DateOf(IFunctionEvaluationContext context, int index) => context.Calendar.GetTimeFromIndex(index);

        /// <summary>
        /// Null when the value gives no observation number; callers turn that into a missing
        /// result.
        /// </summary>
        private static DateTime? DateOf(IFunctionEvaluationContext context, ObservationValue observation) =>
            ObservationNumber(observation) is { } index ? DateOf(context, index) : null;

        /// <summary>
        /// The observation at the date, or the first one after it.
        /// </summary>
        private static int IndexAtOrAfter(IFunctionEvaluationContext context, DateTime date)
        {
            var index = context.Calendar.GetIndexFromTime(date);
            // If the observation at the index found starts before the date, the next index is
            // returned instead. For instance, if a mid-month date is found at that month's index,
            // the next month's index is returned.
            return DateOf(context, index) < date ? index + 1 : index;
        }

        /// <summary>
        /// Applies the part to the observation's date and wraps it as a number.
        /// </summary>
        private static ObservationValue DateValue(IFunctionEvaluationContext context, ObservationValue observation, Func<DateTime, double> part) =>
            DateOf(context, observation) is { } date ? Number(part(date)) : ObservationValue.Missing;

        /// <summary>
        /// Uses each output index itself as the date, so every observation gets a part of its own
        /// date.
        /// </summary>
        private static ObservationValueCollection DateSeries(IFunctionEvaluationContext context, int start, int count, Func<DateTime, double> part) =>
            Create(start, count, i => Number(part(DateOf(context, i))));

        /// <summary>
        /// Reads the date from the vector at each index instead, which may point anywhere in the
        /// calendar.
        /// </summary>
        private static ObservationValueCollection DateSeries(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count, Func<DateTime, double> part) =>
            Create(start, count, i => DateValue(context, observation[i], part));

        /// <summary>
        /// Months 1 to 3 give 1, 4 to 6 give 2, and so on; for month 8, (8 - 1) / 3 + 1 = 3.
        /// </summary>
        private static int QuarterOf(DateTime date) => (date.Month - 1) / 3 + 1;

        /// <summary>
        /// Gives the first day of the quarter's first month: quarter 3 gives month (3 - 1) * 3 + 1
        /// = 7.
        /// </summary>
        private static DateTime StartOfQuarterDate(DateTime date) => new DateTime(date.Year, (QuarterOf(date) - 1) * 3 + 1, 1);

        /// <summary>
        /// firstDay uses DayOfWeek numbering, Sunday 0 to Saturday 6, and the date steps back 0 to
        /// 6 days. A Thursday (4) with firstDay 1 steps back (4 - 1 + 7) % 7 = 3 days to Monday; a
        /// Sunday steps back 6.
        /// </summary>
        private static DateTime StartOfWeekDate(DateTime date, int firstDay) => date.Date.AddDays(-(((int)date.DayOfWeek - firstDay + 7) % 7));

        private static int PeriodsPerYear(IFunctionEvaluationContext context) =>
            (int)Math.Round(context.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual));

        /// <summary>
        /// Counts observations from the first one on or after the period start up to the index, so
        /// a period's first observation gives 0. In a monthly calendar, April sits three indexes
        /// after January and gives 3 within its year.
        /// </summary>
        private static ObservationValue OffsetWithin(IFunctionEvaluationContext context, int index, Func<DateTime, DateTime> periodStart) =>
            Number(index - IndexAtOrAfter(context, periodStart(DateOf(context, index))));

        private static DateTime StartOfYearDate(DateTime date) => new DateTime(date.Year, 1, 1);

        private static DateTime StartOfMonthDate(DateTime date) => new DateTime(date.Year, date.Month, 1);

        #endregion

        /// <summary>
        /// Uses the calendar's index for the exact date, without the forward rounding of
        /// DateAtOrAfter. The casts truncate fractions, and an invalid month or day makes the
        /// DateTime constructor throw.
        /// </summary>
        public static ObservationValue Date(IFunctionEvaluationContext context, ObservationValue year, ObservationValue month, ObservationValue day) =>
            year.IsMissing || month.IsMissing || day.IsMissing ? ObservationValue.Missing : Number(context.Calendar.GetIndexFromTime(new DateTime((int)year.Value, (int)month.Value, (int)day.Value)));

        public static ObservationValueCollection Date(IFunctionEvaluationContext context, IObservationValueVector year, IObservationValueVector month, IObservationValueVector day, int start, int count) =>
            Create(start, count, i => Date(context, year[i], month[i], day[i]));

        /// <summary>
        /// Same as Date, but rounds to the first observation starting on or after the date.
        /// </summary>
        public static ObservationValue DateAtOrAfter(IFunctionEvaluationContext context, ObservationValue year, ObservationValue month, ObservationValue day) =>
            year.IsMissing || month.IsMissing || day.IsMissing ? ObservationValue.Missing : Number(IndexAtOrAfter(context, new DateTime((int)year.Value, (int)month.Value, (int)day.Value)));

        public static ObservationValueCollection DateAtOrAfter(IFunctionEvaluationContext context, IObservationValueVector year, IObservationValueVector month, IObservationValueVector day, int start, int count) =>
            Create(start, count, i => DateAtOrAfter(context, year[i], month[i], day[i]));

        /// <summary>
        /// Only the date part of the clock's time is used, looked up without rounding.
        /// </summary>
        public static ObservationValue Now(IFunctionEvaluationContext context) => Number(context.Calendar.GetIndexFromTime(context.Clock.Now.Date));

        /// <summary>
        /// Each observation maps to the first observation on or after 1 January of its own year.
        /// </summary>
        public static ObservationValueCollection StartOfYear(IFunctionEvaluationContext context, int start, int count) =>
            Create(start, count, i => Number(IndexAtOrAfter(context, StartOfYearDate(DateOf(context, i)))));

        /// <summary>
        /// A missing year is returned as it is.
        /// </summary>
        public static ObservationValue StartOfYear(IFunctionEvaluationContext context, ObservationValue year) =>
            year.IsMissing ? year : Number(IndexAtOrAfter(context, new DateTime((int)year.Value, 1, 1)));

        /// <summary>
        /// Quarter starts fall on the first of January, April, July and October, each rounded
        /// forward to an observation.
        /// </summary>
        public static ObservationValueCollection StartOfQuarter(IFunctionEvaluationContext context, int start, int count) =>
            Create(start, count, i => Number(IndexAtOrAfter(context, StartOfQuarterDate(DateOf(context, i)))));

        public static ObservationValueCollection StartOfMonth(IFunctionEvaluationContext context, int start, int count) =>
            Create(start, count, i => Number(IndexAtOrAfter(context, StartOfMonthDate(DateOf(context, i)))));

        /// <summary>
        /// Builds the first of the given month; a month outside 1 to 12 makes the DateTime
        /// constructor throw.
        /// </summary>
        public static ObservationValue StartOfMonth(IFunctionEvaluationContext context, ObservationValue year, ObservationValue month) =>
            year.IsMissing || month.IsMissing ? ObservationValue.Missing : Number(IndexAtOrAfter(context, new DateTime((int)year.Value, (int)month.Value, 1)));

        /// <summary>
        /// One first day applies to every observation; a missing one fills the whole result with
        /// Missing.
        /// </summary>
        public static ObservationValueCollection StartOfWeek(IFunctionEvaluationContext context, ObservationValue firstDay, int start, int count) =>
            Create(start, count, i => firstDay.IsMissing ? firstDay : Number(IndexAtOrAfter(context, StartOfWeekDate(DateOf(context, i), (int)firstDay.Value))));

        /// <summary>
        /// Moves from this week's start by 7 × (ahead + 1) days, then takes the observation just
        /// before the first one on or after that day. Ahead 0 gives the last observation of the
        /// current week, ahead 1 that of the next.
        /// </summary>
        public static ObservationValueCollection EndOfWeekAhead(IFunctionEvaluationContext context, ObservationValue firstDay, ObservationValue ahead, int start, int count) =>
            Create(start, count, i => firstDay.IsMissing || ahead.IsMissing ? ObservationValue.Missing
                : Number(IndexAtOrAfter(context, StartOfWeekDate(DateOf(context, i), (int)firstDay.Value).AddDays(7 * ((int)ahead.Value + 1))) - 1));

        /// <summary>
        /// Same scheme by months: ahead 0 steps back one observation from the start of next month,
        /// ending the current month.
        /// </summary>
        public static ObservationValueCollection EndOfMonthAhead(IFunctionEvaluationContext context, ObservationValue ahead, int start, int count) =>
            Create(start, count, i => ahead.IsMissing ? ahead : Number(IndexAtOrAfter(context, StartOfMonthDate(DateOf(context, i)).AddMonths((int)ahead.Value + 1)) - 1));

        /// <summary>
        /// Quarters move three months per step, so ahead 1 adds six months to the quarter start
        /// before stepping back one observation.
        /// </summary>
        public static ObservationValueCollection EndOfQuarterAhead(IFunctionEvaluationContext context, ObservationValue ahead, int start, int count) =>
            Create(start, count, i => ahead.IsMissing ? ahead : Number(IndexAtOrAfter(context, StartOfQuarterDate(DateOf(context, i)).AddMonths(3 * ((int)ahead.Value + 1))) - 1));

        /// <summary>
        /// A negative ahead reaches back: ahead -1 adds zero years and gives the end of the
        /// previous year.
        /// </summary>
        public static ObservationValueCollection EndOfYearAhead(IFunctionEvaluationContext context, ObservationValue ahead, int start, int count) =>
            Create(start, count, i => ahead.IsMissing ? ahead : Number(IndexAtOrAfter(context, StartOfYearDate(DateOf(context, i)).AddYears((int)ahead.Value + 1)) - 1));

        /// <summary>
        /// Each observation's own index is taken as the date to shift.
        /// </summary>
        public static ObservationValueCollection AddMonths(IFunctionEvaluationContext context, ObservationValue months, int start, int count) =>
            Create(start, count, i => AddMonths(context, Number(i), months));

        /// <summary>
        /// DateTime.AddMonths clamps the day to the target month's length, so the 31st plus one
        /// month lands on the 30th of a 30-day month. The calendar index of the result is then
        /// taken without rounding.
        /// </summary>
        public static ObservationValue AddMonths(IFunctionEvaluationContext context, ObservationValue observation, ObservationValue months) =>
            DateOf(context, observation) is { } date && !months.IsMissing ? Number(context.Calendar.GetIndexFromTime(date.AddMonths((int)months.Value))) : ObservationValue.Missing;

        public static ObservationValueCollection AddMonths(IFunctionEvaluationContext context, IObservationValueVector observation, IObservationValueVector months, int start, int count) =>
            Create(start, count, i => AddMonths(context, observation[i], months[i]));

        public static ObservationValueCollection AddYears(IFunctionEvaluationContext context, ObservationValue years, int start, int count) =>
            Create(start, count, i => AddYears(context, Number(i), years));

        /// <summary>
        /// DateTime.AddYears moves 29 February to the 28th when the target year is not a leap year.
        /// </summary>
        public static ObservationValue AddYears(IFunctionEvaluationContext context, ObservationValue observation, ObservationValue years) =>
            DateOf(context, observation) is { } date && !years.IsMissing ? Number(context.Calendar.GetIndexFromTime(date.AddYears((int)years.Value))) : ObservationValue.Missing;

        public static ObservationValueCollection AddYears(IFunctionEvaluationContext context, IObservationValueVector observation, IObservationValueVector years, int start, int count) =>
            Create(start, count, i => AddYears(context, observation[i], years[i]));

        public static ObservationValueCollection Year(IFunctionEvaluationContext context, int start, int count) => DateSeries(context, start, count, d => d.Year);

        public static ObservationValueCollection Year(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => DateSeries(context, observation, start, count, d => d.Year);

        public static ObservationValue Year(IFunctionEvaluationContext context, ObservationValue observation) => DateValue(context, observation, d => d.Year);

        /// <summary>
        /// Gives each observation's quarter number, 1 to 4.
        /// </summary>
        public static ObservationValueCollection Quarter(IFunctionEvaluationContext context, int start, int count) => DateSeries(context, start, count, d => QuarterOf(d));

        public static ObservationValueCollection Quarter(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => DateSeries(context, observation, start, count, d => QuarterOf(d));

        public static ObservationValue Quarter(IFunctionEvaluationContext context, ObservationValue observation) => DateValue(context, observation, d => QuarterOf(d));

        public static ObservationValueCollection Month(IFunctionEvaluationContext context, int start, int count) => DateSeries(context, start, count, d => d.Month);

        public static ObservationValueCollection Month(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => DateSeries(context, observation, start, count, d => d.Month);

        public static ObservationValue Month(IFunctionEvaluationContext context, ObservationValue observation) => DateValue(context, observation, d => d.Month);

        public static ObservationValueCollection Day(IFunctionEvaluationContext context, int start, int count) => DateSeries(context, start, count, d => d.Day);

        public static ObservationValueCollection Day(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => DateSeries(context, observation, start, count, d => d.Day);

        public static ObservationValue Day(IFunctionEvaluationContext context, ObservationValue observation) => DateValue(context, observation, d => d.Day);

        /// <summary>
        /// Uses DayOfWeek numbering, Sunday 0 through Saturday 6.
        /// </summary>
        public static ObservationValueCollection DayOfWeek(IFunctionEvaluationContext context, int start, int count) => DateSeries(context, start, count, d => (int)d.DayOfWeek);

        public static ObservationValueCollection DayOfWeek(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => DateSeries(context, observation, start, count, d => (int)d.DayOfWeek);

        public static ObservationValue DayOfWeek(IFunctionEvaluationContext context, ObservationValue observation) => DateValue(context, observation, d => (int)d.DayOfWeek);

        /// <summary>
        /// Gives each observation's position within its year, 0 for the first.
        /// </summary>
        public static ObservationValueCollection YearOffset(IFunctionEvaluationContext context, int start, int count) => Create(start, count, i => OffsetWithin(context, i, StartOfYearDate));

        /// <summary>
        /// Offsets are computed for the observation number read from the vector, not for the output
        /// index.
        /// </summary>
        public static ObservationValueCollection YearOffset(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => Create(start, count, i => YearOffset(context, observation[i]));

        public static ObservationValue YearOffset(IFunctionEvaluationContext context, ObservationValue observation) =>
            ObservationNumber(observation) is { } index ? OffsetWithin(context, index, StartOfYearDate) : ObservationValue.Missing;

        public static ObservationValueCollection QuarterOffset(IFunctionEvaluationContext context, int start, int count) => Create(start, count, i => OffsetWithin(context, i, StartOfQuarterDate));

        public static ObservationValueCollection QuarterOffset(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => Create(start, count, i => QuarterOffset(context, observation[i]));

        public static ObservationValue QuarterOffset(IFunctionEvaluationContext context, ObservationValue observation) =>
            ObservationNumber(observation) is { } index ? OffsetWithin(context, index, StartOfQuarterDate) : ObservationValue.Missing;

        public static ObservationValueCollection MonthOffset(IFunctionEvaluationContext context, int start, int count) => Create(start, count, i => OffsetWithin(context, i, StartOfMonthDate));

        public static ObservationValueCollection MonthOffset(IFunctionEvaluationContext context, IObservationValueVector observation, int start, int count) => Create(start, count, i => MonthOffset(context, observation[i]));

        public static ObservationValue MonthOffset(IFunctionEvaluationContext context, ObservationValue observation) =>
            ObservationNumber(observation) is { } index ? OffsetWithin(context, index, StartOfMonthDate) : ObservationValue.Missing;

        /// <summary>
        /// Both values must give observation numbers; the measure receives their two start dates,
        /// from first.
        /// </summary>
        private static ObservationValue Between(IFunctionEvaluationContext context, ObservationValue from, ObservationValue to, Func<DateTime, DateTime, double> measure) =>
            DateOf(context, from) is { } fromDate && DateOf(context, to) is { } toDate ? Number(measure(fromDate, toDate)) : ObservationValue.Missing;

        /// <summary>
        /// Can be fractional, and is negative when the second date is earlier.
        /// </summary>
        public static ObservationValue Days(IFunctionEvaluationContext context, ObservationValue from, ObservationValue to) => Between(context, from, to, (a, b) => (b - a).TotalDays);

        public static ObservationValueCollection Days(IFunctionEvaluationContext context, IObservationValueVector from, IObservationValueVector to, int start, int count) =>
            Create(start, count, i => Days(context, from[i], to[i]));

        /// <summary>
        /// Same as Days, in both the scalar and the vector form.
        /// </summary>
        public static ObservationValue TimeSpan(IFunctionEvaluationContext context, ObservationValue from, ObservationValue to) => Days(context, from, to);

        public static ObservationValueCollection TimeSpan(IFunctionEvaluationContext context, IObservationValueVector from, IObservationValueVector to, int start, int count) =>
            Days(context, from, to, start, count);

        /// <summary>
        /// Days by the 30E/360 convention: every month has 30 days, a 31st counts as the 30th.
        /// </summary>
        public static ObservationValue Days30E(IFunctionEvaluationContext context, ObservationValue from, ObservationValue to) =>
            Between(context, from, to, (a, b) => 360 * (b.Year - a.Year) + 30 * (b.Month - a.Month) + (Math.Min(b.Day, 30) - Math.Min(a.Day, 30)));

        /// <summary>
        /// Pairs from[i] with to[i] in the 30E/360 count. From the 31st of one month to the 15th of
        /// the next gives 30 × 1 + (15 - 30) = 15.
        /// </summary>
        public static ObservationValueCollection Days30E(IFunctionEvaluationContext context, IObservationValueVector from, IObservationValueVector to, int start, int count) =>
            Create(start, count, i => Days30E(context, from[i], to[i]));

        /// <summary>
        /// Years by the ISDA Actual/Actual method: the days in each calendar year divided by the days of that year.
        /// </summary>
        public static ObservationValue Years(IFunctionEvaluationContext context, ObservationValue from, ObservationValue to) =>
            Between(context, from, to, (a, b) =>
            {
                // The span is measured from the earlier date and the sign is restored at the end,
                // so swapping the dates only flips the sign.
                var sign = a <= b ? 1 : -1;
                var (first, last) = a <= b ? (a, b) : (b, a);
                double years = 0;
                // Each calendar year touched adds the part of the span inside it, divided by that
                // year's length. From 1 July of a common year to 1 July of the next, leap, year
                // gives 184/365 + 182/366 ≈ 1.0014.
                for (var year = first.Year; year <= last.Year; year++)
                {
                    var yearStart = new DateTime(year, 1, 1);
                    // The span is clipped to the year and ends at the next 1 January when it runs
                    // past it, so no day counts in two years. When the last date is itself a 1
                    // January, its own year adds zero.
                    var periodStart = first > yearStart ? first : yearStart;
                    var periodEnd = last < yearStart.AddYears(1) ? last : yearStart.AddYears(1);
                    years += (periodEnd - periodStart).TotalDays / (DateTime.IsLeapYear(year) ? 366 : 365);
                }

                return sign * years;
            });

        /// <summary>
        /// Each index pairs from[i] with to[i].
        /// </summary>
        public static ObservationValueCollection Years(IFunctionEvaluationContext context, IObservationValueVector from, IObservationValueVector to, int start, int count) =>
            Create(start, count, i => Years(context, from[i], to[i]));

        /// <summary>
        /// The IMM date (the third Wednesday of March, June, September or December) at the given
        /// position, 1 being the first on or after the date moved by the day offset.
        /// </summary>
        public static ObservationValue ImmAhead(IFunctionEvaluationContext context, ObservationValue observation, ObservationValue dayOffset, ObservationValue position)
        {
            // Positions below 1 give Missing, so position 1 is the nearest IMM date.
            if (DateOf(context, observation) is not { } date || dayOffset.IsMissing || position.IsMissing || position.Value < 1)
            {
                return ObservationValue.Missing;
            }

            // The offset is truncated to whole days; a negative one starts the search earlier.
            var from = date.AddDays((int)dayOffset.Value);
            // Finds the last month of the start's quarter: for month 5, (5 - 1) / 3 * 3 + 3 = 6,
            // June.
            var month = new DateTime(from.Year, (from.Month - 1) / 3 * 3 + 3, 1);
            var imm = ThirdWednesday(month);
            // If that quarter's IMM date falls before the start, counting begins with the next
            // quarter.
            if (imm < from)
            {
                imm = ThirdWednesday(month.AddMonths(3));
                month = month.AddMonths(3);
            }

            // Moves position - 1 quarters on from the first IMM month; position 3 adds six months.
            imm = ThirdWednesday(month.AddMonths(3 * ((int)position.Value - 1)));
            // The date is rounded forward to the first observation on or after it, so calendars
            // without that exact day still give a result.
            return Number(IndexAtOrAfter(context, imm));
        }

        /// <summary>
        /// Each observation's own index is the date; the offset and position apply to all.
        /// </summary>
        public static ObservationValueCollection ImmAhead(IFunctionEvaluationContext context, ObservationValue dayOffset, ObservationValue position, int start, int count) =>
            Create(start, count, i => ImmAhead(context, Number(i), dayOffset, position));

        private static DateTime ThirdWednesday(DateTime month)
        {
            var first = new DateTime(month.Year, month.Month, 1);
            // Steps from the 1st to the first Wednesday, then two weeks on. A month starting on a
            // Friday (5) steps (3 - 5 + 7) % 7 = 5 days to the 6th, and adding 14 gives the 20th.
            return first.AddDays(((int)System.DayOfWeek.Wednesday - (int)first.DayOfWeek + 7) % 7 + 14);
        }

        /// <summary>
        /// Gives the calendar's unrounded count of observations per year, as it reports it against
        /// the annual frequency.
        /// </summary>
        public static ObservationValue ObservationCountPerYear(IFunctionEvaluationContext context) => Number(context.Calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual));
    }
}
