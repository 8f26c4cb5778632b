/*
 * Converts between the calendar frequency and day mask of a series and the short frequency codes
 * that EViews uses, in both directions. Writing produces one code per supported frequency. Reading
 * accepts those codes and several longer aliases for the daily frequencies, and it ignores case. A
 * code written here reads back to the same frequency and mask. Quad-monthly has no code, so
 * callers must convert such series before writing them.
 */
using System;
using System.Runtime.InteropServices;
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    /// <summary>
    /// Responsible for converting between EViews frequency strings, described here:
    /// http://www.eviews.com/help/helpintro.html#page/content%2Ffreqnv-codes_in_eviews.html%23ww1265135
    /// and
    /// <see cref="SeriesCalendarFrequency"/> and <see cref="Weekdays"/>
    /// </summary>
    public sealed class EViewsFrequencyConverter : IEViewsFrequencyConverter
    {
        /// <inheritdoc />
        string IEViewsFrequencyConverter.ConvertToEViewsFormat(SeriesCalendarFrequency frequency, Weekdays dayMask)
        {
            // Each supported frequency maps to exactly one code. For example, Daily with the Work
            // mask gives "5", and ConvertFromEViewsFormat turns "5" back into Daily with
            // Weekdays.Work.
            switch (frequency)
            {
                case SeriesCalendarFrequency.Irregular:
                    return "u"; // undated
                case SeriesCalendarFrequency.Annual:
                    return "a";
                case SeriesCalendarFrequency.SemiAnnual:
                    return "s";
                case SeriesCalendarFrequency.QuadMonthly:
                    // The caller is expected to have changed quad-monthly series to monthly
                    // already, as the series loader does before it builds attributes.
                    throw new NotSupportedException("Frequency QuadMonthly is not supported by EViews, this should have been converted to Monthly");
                case SeriesCalendarFrequency.Quarterly:
                    return "q";
                case SeriesCalendarFrequency.BiMonthly:
                    return "bm";
                case SeriesCalendarFrequency.Monthly:
                    return "m";
                case SeriesCalendarFrequency.Weekly:
                    return "w";
                case SeriesCalendarFrequency.Daily:
                    // Only a mask exactly equal to Weekdays.Work gives "5". Any other mask,
                    // including one that adds a weekend day to the work days, gives "7".
                    return dayMask == Weekdays.Work ? "5" : "7"; // only work days, real days
                default:
                    // Any enum value not listed above, such as an undefined cast integer, ends up
                    // here.
                    throw new ArgumentOutOfRangeException(nameof(frequency));
            }
        }

        /// <inheritdoc />
        SeriesCalendarFrequency IEViewsFrequencyConverter.ConvertFromEViewsFormat(string value, out Weekdays dayMask)
        {
            System.ArgumentNullExceptionEx.ThrowIfNull(value, nameof(value));
            // The mask is set before the switch so the out value is already assigned on every
            // return. Only the five-day branch changes it.
            dayMask = Weekdays.All; // default to all days of the week

            // Upper-casing before matching lets "bm", "Bm" and "BM" all reach the same case.
            switch (value.ToUpperInvariant())
            {
                // wf1 frequency dependent wild cards 
                case "U":
                    return SeriesCalendarFrequency.Irregular;
                case "A":
                    return SeriesCalendarFrequency.Annual;
                case "S":
                    return SeriesCalendarFrequency.SemiAnnual;
                case "Q":
                    return SeriesCalendarFrequency.Quarterly;
                case "BM":
                    return SeriesCalendarFrequency.BiMonthly;
                case "M":
                    return SeriesCalendarFrequency.Monthly;
                case "W":
                    return SeriesCalendarFrequency.Weekly;

                // All of these aliases name the five-day daily frequency. On the way back out they
                // are always written as "5".
                case "D5":
                case "MONDAY THROUGH FRIDAY":
                case "5 DAY DAILY":
                case "5 DAY":
                case "5":
                    dayMask = Weekdays.Work; // only work days
                    return SeriesCalendarFrequency.Daily;

                case "D7":
                case "7 DAY DAILY":
                case "7 DAY":
                case "7":
                    return SeriesCalendarFrequency.Daily; // real days

                default:
                    // An unknown code, including an empty string, raises a COMException with a
                    // fixed HRESULT. The message repeats the input as it was given.
                    throw new COMException("Frequency " + value + " is not supported", unchecked((int)0x800407E6));
            }
        }
    }
}
