/*
 * Translates between the series calendar frequency enum and the short frequency codes used by
 * EViews. Converting to EViews gives one code per frequency, and daily series get "5" or "7"
 * depending on the weekday mask. Converting back accepts those codes and several longer daily
 * spellings, and also returns the matching weekday mask. Every code this class produces is
 * accepted when read back, so a round trip gives the same frequency.
 */
using System;
using System.Runtime.InteropServices;
using ZallaRen.Common.Entities;

namespace Belnetor.EViews.Infrastructure
{
    /// <inheritdoc/>
    public sealed class EViewsFrequencyConverter : IEViewsFrequencyConverter
    {
        /// <summary>
        /// This is the HRESULT attached to the COMException raised for an unrecognised frequency
        /// code, so COM callers see an error number rather than a .NET exception type.
        /// </summary>
        private const int CommandNotSupportedErrorCode = -2147219482;

        string IEViewsFrequencyConverter.ConvertToEViewsFormat(SeriesCalendarFrequency frequency, Weekdays dayMask)
        {
            // QuadMonthly has no EViews code, so callers must convert such series to monthly
            // before asking for a code. For Daily, only a mask of exactly Monday to Friday gives
            // "5". Any other mask gives "7", including All or a set with Saturday added.
            return frequency switch
            {
                SeriesCalendarFrequency.Ordinal => "u",
                SeriesCalendarFrequency.Annual => "a",
                SeriesCalendarFrequency.SemiAnnual => "s",
                SeriesCalendarFrequency.QuadMonthly => throw new NotSupportedException("Frequency QuadMonthly is not supported by EViews, this should have been converted to Monthly"),
                SeriesCalendarFrequency.Quarterly => "q",
                SeriesCalendarFrequency.BiMonthly => "bm",
                SeriesCalendarFrequency.Monthly => "m",
                SeriesCalendarFrequency.Weekly => "w",
                SeriesCalendarFrequency.Daily => (dayMask == (Weekdays.Monday | Weekdays.Tuesday | Weekdays.Wednesday | Weekdays.Thursday | Weekdays.Friday)) ? "5" : "7", // NB: 5 -> Business Daily, 7 -> Daily (7 Day)
                _ => throw new ArgumentOutOfRangeException(nameof(frequency)),
            };
        }
        /// <summary>
        /// The result is also the day mask that the "5" or "7" code in the other direction would be
        /// built from.
        /// </summary>
        SeriesCalendarFrequency IEViewsFrequencyConverter.ConvertFromEViewsFormat(string value, out Weekdays dayMask)
        {
            ArgumentNullException.ThrowIfNull(value);

            // Every frequency except the 5-day daily codes keeps this All mask, so 7-day daily and
            // all non-daily codes report All.
            dayMask = Weekdays.All;
            // Matching ignores case but not whitespace, so "bm" gives BiMonthly while " m" throws.
            switch (value.ToUpperInvariant())
            {
            case "U":
                return SeriesCalendarFrequency.Ordinal;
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
            // For example "d5" becomes "D5" and returns Daily with a Monday to Friday mask, and
            // converting that back gives "5".
            case "D5":
            case "MONDAY THROUGH FRIDAY":
            case "5 DAY DAILY":
            case "5 DAY":
            case "5":
                dayMask = Weekdays.Monday | Weekdays.Tuesday | Weekdays.Wednesday | Weekdays.Thursday | Weekdays.Friday;
                return SeriesCalendarFrequency.Daily;
            case "D7":
            case "7 DAY DAILY":
            case "7 DAY":
            case "7":
                return SeriesCalendarFrequency.Daily;
            default:
                // Any unmatched code throws, for example "D" or an empty string, so this method
                // never returns a default frequency.
                throw new COMException("Frequency " + value + " is not supported", CommandNotSupportedErrorCode);
            }
        }
    }
}
