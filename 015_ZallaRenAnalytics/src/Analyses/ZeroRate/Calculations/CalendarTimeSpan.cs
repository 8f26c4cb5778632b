#region

using System;
using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>
    ///     Represents a quantity of a calendar frequency unit
    /// </summary>
    public readonly struct CalendarTimeSpan : IComparable<CalendarTimeSpan>, IEquatable<CalendarTimeSpan>
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CalendarTimeSpan" /> structure for a count of frequency units.
        /// </summary>
        /// <param name="unit">
        ///     A <see cref="SeriesCalendarFrequency" /> constant that identifies the unit of the time span specified
        ///     by the <paramref name="count" /> parameter.
        /// </param>
        /// <param name="count">
        ///     A number that is the magnitude of the time span - that is unit-specified count of the frequency in
        ///     either direction.
        /// </param>
        /// <exception cref="ArgumentOutOfRangeException">
        ///     The value of <paramref name="unit" /> is not a <see cref="SeriesCalendarFrequency" />
        ///     constant.
        /// </exception>
        public CalendarTimeSpan(SeriesCalendarFrequency unit, int count)
        {
            // Ordinal has no calendar length, so neither date arithmetic nor Days360 could handle
            // it; rejecting it here keeps every other member free of that case.
            if (unit == SeriesCalendarFrequency.Ordinal)
                throw new ArgumentOutOfRangeException(nameof(unit), "A time span can not be specified in the Ordinal frequency");

            Unit = unit;
            Count = count;
        }

        /// <summary>
        ///     Gets the calendar unit or time-span component for the current instance.
        /// </summary>
        /// <returns>
        ///     One of the <see cref="SeriesCalendarFrequency" /> constants indicating the unit of measurement used to express
        ///     the time interval represented by the current instance.
        /// </returns>
        public SeriesCalendarFrequency Unit { get; }

        /// <summary>
        ///     Gets the whole amount of <see cref="Unit" /> for the current <see cref="CalendarTimeSpan" /> instance.
        /// </summary>
        /// <returns>The whole amount of <see cref="Unit" /> for the current <see cref="CalendarTimeSpan" /> instance.</returns>
        public int Count { get; }

        /// <summary>
        ///     Adds the specified <see cref="CalendarTimeSpan" /> to this date
        /// </summary>
        /// <param name="date">The date to add the calendar timespan to</param>
        /// <returns>The result of the addition operation.</returns>
        /// <exception cref="ArgumentOutOfRangeException">span has an unknown frequency</exception>
        public DateTime Add(DateTime date)
        {
            return date + this;
        }

        /// <summary>
        ///     Subtracts the specified <see cref="CalendarTimeSpan" /> from this date
        /// </summary>
        /// <param name="date">The date to subtract the calendar timespan from</param>
        /// <returns>The result of the subtraction operation.</returns>
        /// <exception cref="ArgumentOutOfRangeException">span has an unknown frequency</exception>
        public DateTime Subtract(DateTime date)
        {
            return date - this;
        }

        /// <summary>
        ///     Adds a specified time interval to a specified date, yielding a new date.
        /// </summary>
        /// <param name="date">A date and time value.</param>
        /// <param name="span">A calendar timespan</param>
        /// <returns>
        ///     An object whose value is the sum of the date and time represented by the <paramref name="date" /> and
        ///     <paramref name="span" />.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">span has an unknown frequency</exception>
        public static DateTime operator +(DateTime date, CalendarTimeSpan span)
        {
            // A zero count returns the date unchanged, even for a unit the switch below would
            // reject.
            if (span.Count == 0)
                return date;

            switch (span.Unit)
            {
                case SeriesCalendarFrequency.Annual:
                    // AddYears and AddMonths clamp to the last valid day, so 31 January plus one
                    // month gives 28 or 29 February, and subtracting the same span afterwards does
                    // not always restore the date.
                    return date.AddYears(span.Count);
                case SeriesCalendarFrequency.SemiAnnual:
                    // Multi-month units are expanded to months so they share the AddMonths day
                    // clamping; a large Count can overflow the multiplication silently, because
                    // this code is unchecked.
                    return date.AddMonths(span.Count * 6);
                case SeriesCalendarFrequency.QuadMonthly:
                    return date.AddMonths(span.Count * 4);
                case SeriesCalendarFrequency.Quarterly:
                    return date.AddMonths(span.Count * 3);
                case SeriesCalendarFrequency.BiMonthly:
                    return date.AddMonths(span.Count * 2);
                case SeriesCalendarFrequency.Monthly:
                    return date.AddMonths(span.Count);
                case SeriesCalendarFrequency.Weekly:
                    // Weeks and days are calendar days here and do not skip holidays; holiday
                    // handling belongs only to CalculateDates.
                    return date.AddDays(span.Count * 7);
                case SeriesCalendarFrequency.Daily:
                    return date.AddDays(span.Count);
                default:
                    throw new ArgumentOutOfRangeException(nameof(span), span.Unit, "Unknown frequency");
            }
        }

        /// <summary>
        ///     Subtract a specified time interval from a specified date, yielding a new date.
        /// </summary>
        /// <param name="date">A date and time value.</param>
        /// <param name="span">A calendar timespan</param>
        /// <returns>
        ///     An object whose value is the difference of the date and time represented by the <paramref name="date" /> and
        ///     <paramref name="span" />.
        /// </returns>
        /// <exception cref="ArgumentOutOfRangeException">span has an unknown frequency</exception>
        public static DateTime operator -(DateTime date, CalendarTimeSpan span)
        {
            if (span.Count == 0)
                return date;

            switch (span.Unit)
            {
                case SeriesCalendarFrequency.Annual:
                    return date.AddYears(-span.Count);
                case SeriesCalendarFrequency.SemiAnnual:
                    // The sign is applied to the multiplier, so a negative Count moves the date
                    // forward, mirroring operator +.
                    return date.AddMonths(span.Count * -6);
                case SeriesCalendarFrequency.QuadMonthly:
                    return date.AddMonths(span.Count * -4);
                case SeriesCalendarFrequency.Quarterly:
                    return date.AddMonths(span.Count * -3);
                case SeriesCalendarFrequency.BiMonthly:
                    return date.AddMonths(span.Count * -2);
                case SeriesCalendarFrequency.Monthly:
                    return date.AddMonths(-span.Count);
                case SeriesCalendarFrequency.Weekly:
                    return date.AddDays(span.Count * -7);
                case SeriesCalendarFrequency.Daily:
                    return date.AddDays(-span.Count);
                default:
                    throw new ArgumentOutOfRangeException(nameof(span), span.Unit, "Unknown frequency");
            }
        }

        /// <summary>
        /// Computes the start and end dates of an instrument quoted at calendar index. A trade day
        /// offset only shifts the start on daily calendars, because only there does one index step
        /// equal one trading day.
        /// </summary>
        public void CalculateDates(int index, DateTime observationDate, int tradeDayOffset, SeriesCalendar calendar, out DateTime startDate, out DateTime endDate)
        {
            if (calendar.Frequency == SeriesCalendarFrequency.Daily && tradeDayOffset != 0)
            {
                // if this is a Price day series and we have a trade day offset, the start
                // date is the price day plus the trade day offset
                startDate = calendar.GetTimeFromIndex(index + tradeDayOffset);
            }
            else
            {
                // otherwise the start date is the observation (price) date
                startDate = observationDate;
            }

            // On non-daily calendars the end date is plain date arithmetic and is not moved onto a
            // calendar date.
            if (calendar.Frequency != SeriesCalendarFrequency.Daily)
            {
                // for non daily calendars we use simple math
                endDate = Add(startDate);
            }
            else if (Unit == SeriesCalendarFrequency.Daily)
            {
                // for price day series with days in the calendar tenor we need to take
                // holidays into account and use the calendar index to calculate end date
                endDate = calendar.GetTimeFromIndex(index + tradeDayOffset + Count);
            }
            else
            {
                // for daily series and tenors larger than a day, we need to align the end date
                // to the start date
                endDate = Add(startDate);

                // The code assumes GetIndexFromTime returns the index at or before a date that is
                // not in the calendar; a mismatch then moves one step forward to the next trading
                // day.
                if (Unit == SeriesCalendarFrequency.Weekly)
                {
                    // for weeks we must find the same weekday as the start date in the calendar
                    var endDateIndex = calendar.GetIndexFromTime(endDate);
                    var endDateFromCalendar = calendar.GetTimeFromIndex(endDateIndex);
                    if (endDate != endDateFromCalendar)
                        endDate = calendar.GetTimeFromIndex(endDateIndex + 1);
                }
                else
                {
                    // for months, bimonths, quarters, trimesters, smi annually and annually we need to
                    // align with the same day of month as start date, an a business day
                    var endDateIndex = calendar.GetIndexFromTime(endDate);
                    var endDateFromCalendar = calendar.GetTimeFromIndex(endDateIndex);
                    // A roll forward is kept only while it stays in the same month; otherwise the
                    // end falls back to the earlier trading day. For example, a 1-month tenor
                    // landing on a Saturday 30 November uses Friday 29 November when the next
                    // trading day is in December.
                    if (endDate != endDateFromCalendar)
                    {
                        var endDateFromCalendarPlus1Day = calendar.GetTimeFromIndex(endDateIndex + 1);
                        endDate = endDate.Month == endDateFromCalendarPlus1Day.Month
                            ? endDateFromCalendarPlus1Day
                            : endDateFromCalendar;
                    }
                }
            }
        }

        #region Implementation of IEquatable<CalendarTimeSpan>

        /// <summary>Compares this <see cref="CalendarTimeSpan" /> instance to a specified <see cref="CalendarTimeSpan" /> object.</summary>
        public int CompareTo(CalendarTimeSpan other)
        {
            // Ordering uses the Days360 approximation, so 12 months and 1 year compare as equal
            // here while Equals reports them as different. Sorting and duplicate checks that rely
            // on this ordering treat them as the same length.
            return Days360.CompareTo(other.Days360);
        }

        /// <summary>Determines whether this <see cref="CalendarTimeSpan" /> object is equal to a second <see cref="CalendarTimeSpan" /> object.</summary>
        public bool Equals(CalendarTimeSpan other)
        {
            return Unit == other.Unit && Count == other.Count;
        }

        /// <summary>
        ///     Returns a value indicating whether this instance is equal to a specified <see cref="T:System.Object" /> that
        ///     represents a <see cref="T:ZallaRen.Analytics.Analyses.ZeroRate.Calculations.CalendarTimeSpan" />.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CalendarTimeSpan ts)
                return Equals(ts);
            return false;
        }

        /// <summary>Returns the hash code for this <see cref="CalendarTimeSpan" />.</summary>
        public override int GetHashCode()
        {
            // XOR of unit and count lets different spans share a hash; this is allowed, because
            // Equals still tells them apart.
            return Unit.GetHashCode() ^ Count.GetHashCode();
        }

        /// <summary>Determines whether two specified <see cref="CalendarTimeSpan" /> objects have the same value.</summary>
        public static bool operator ==(CalendarTimeSpan first, CalendarTimeSpan second)
        {
            return first.Unit == second.Unit && first.Count == second.Count;
        }

        /// <summary>Determines if the <paramref name="first" /> <see cref="CalendarTimeSpan" /> is greater than the <paramref name="second" /> <see cref="CalendarTimeSpan" />.</summary>
        public static bool operator >(CalendarTimeSpan first, CalendarTimeSpan second)
        {
            return first.Days360 > second.Days360;
        }

        /// <summary>Determines if the <paramref name="first" /> <see cref="CalendarTimeSpan" /> is greater than or equal to the <paramref name="second" /> <see cref="CalendarTimeSpan" />.</summary>
        public static bool operator >=(CalendarTimeSpan first, CalendarTimeSpan second)
        {
            return first.Days360 >= second.Days360;
        }

        /// <summary>Determines if the <paramref name="first" /> <see cref="CalendarTimeSpan" /> is less than the <paramref name="second" /> <see cref="CalendarTimeSpan" />.</summary>
        public static bool operator <(CalendarTimeSpan first, CalendarTimeSpan second)
        {
            return first.Days360 < second.Days360;
        }

        /// <summary>Determines if the <paramref name="first" /> <see cref="CalendarTimeSpan" /> is less than or equal to the <paramref name="second" /> <see cref="CalendarTimeSpan" />.</summary>
        public static bool operator <=(CalendarTimeSpan first, CalendarTimeSpan second)
        {
            return first.Days360 <= second.Days360;
        }

        /// <summary>Determines whether two specified <see cref="CalendarTimeSpan" /> objects have different values.</summary>
        public static bool operator !=(CalendarTimeSpan first, CalendarTimeSpan second)
        {
            return !(first.Unit == second.Unit && first.Count == second.Count);
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Get the number of days in a 360 day commercial year
        /// </summary>
        public int Days360
        {
            // Uses 30/360 conventions: a month is 30, a quarter 90, a year 360. Weeks are 7 and
            // days 1, so a 52-week span (364) sorts above 1 year (360). The checked
            // multiplications throw OverflowException rather than wrap for a very large Count.
            get
            {
                switch (Unit)
                {
                    case SeriesCalendarFrequency.Annual:
                        return checked(Count * 360);
                    case SeriesCalendarFrequency.SemiAnnual:
                        return checked(Count * 180);
                    case SeriesCalendarFrequency.QuadMonthly:
                        return checked(Count * 120);
                    case SeriesCalendarFrequency.Quarterly:
                        return checked(Count * 90);
                    case SeriesCalendarFrequency.BiMonthly:
                        return checked(Count * 60);
                    case SeriesCalendarFrequency.Monthly:
                        return checked(Count * 30);
                    case SeriesCalendarFrequency.Weekly:
                        return checked(Count * 7);
                    case SeriesCalendarFrequency.Daily:
                        return Count;
                    default:
                        throw new InvalidOperationException("Unknown frequency");
                }
            }
        }

        #endregion
    }
}
