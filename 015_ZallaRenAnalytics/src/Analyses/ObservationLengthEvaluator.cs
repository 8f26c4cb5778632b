using System;
using System.Globalization;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;
using JetBrains.Annotations;

namespace ZallaRen.Analytics.Analyses
{
    public static class ObservationLengthEvaluator
    {
        /// <summary>
        /// Returns a function that maps an observation index to the index one length back.
        /// Observation is plain subtraction, e.g. 100 with length 5 gives 95. The other units
        /// step back in calendar time and convert that time back to an index.
        /// </summary>
        public static Func<int, int> GetObservationLengthFunction(SeriesCalendar calendar, int length, StandardLengthUnit unit)
        {
            switch (unit)
            {
                case StandardLengthUnit.Observation:
                    return a => a - length;
                case StandardLengthUnit.Year:
                    return a => calendar.GetIndexFromTime(calendar.GetTimeFromIndex(a).AddYears(-1 * length));
                case StandardLengthUnit.Quarter:
                    // A quarter is treated as three months, so 2 quarters step back 6 months.
                    return a => calendar.GetIndexFromTime(calendar.GetTimeFromIndex(a).AddMonths(-1 * 3 *
                                                                                                 length));
                case StandardLengthUnit.Month:
                    return a => calendar.GetIndexFromTime(calendar.GetTimeFromIndex(a).AddMonths(-1 * length));
                case StandardLengthUnit.Week:
                    return a => calendar.GetIndexFromTime(calendar.GetTimeFromIndex(a).AddDays(-1 * 7 *
                                                                                               length));
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit), "Unknown Length unit type");
            }
        }

        /// <summary>
        /// Calculates how many observations is needed to include a number of standard length unit (weeks, months, quarters, years).
        /// </summary>
        /// <param name="calendar">Calendar to use.</param>
        /// <param name="length">Number of units to evaluate.</param>
        /// <param name="unit">Standard Length unit.</param>
        /// <returns>Number of observations.</returns>
        public static int GetObservationLength([NotNull] SeriesCalendar? calendar, int length, StandardLengthUnit unit)
        {
            double d;
            switch (unit)
            {
                case StandardLengthUnit.Observation:
                    return length;
                case StandardLengthUnit.Year:
                    d = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Annual);
                    break;
                case StandardLengthUnit.Quarter:
                    d = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Quarterly);
                    break;
                case StandardLengthUnit.Month:
                    d = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Monthly);
                    break;
                case StandardLengthUnit.Week:
                    d = calendar.GetObservationCountInOtherFrequency(SeriesCalendarFrequency.Weekly);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit), "Unknown Length unit type");
            }

            // Truncates toward zero. For example, a calendar with 21.5 observations per month and
            // 3 months gives 64.5, which becomes 64.
            return (int)(d * length);
        }

        public static string GetUnitAnalysisPresentationText(StandardLengthUnit lengthUnit)
        {
            return GetUnitAnalysisPresentationText(lengthUnit, 1);
        }

        /// <summary>
        /// Plural only when count is not 1 or -1, e.g. "months". Observation always gives
        /// "obs", whatever the count.
        /// </summary>
        public static string GetUnitAnalysisPresentationText(StandardLengthUnit lengthUnit, int count)
        {
            if (lengthUnit != StandardLengthUnit.Observation)
            {
                string lowerLengthUnitString = lengthUnit.ToString().ToLower(CultureInfo.InvariantCulture);
                return count == 1 || count == -1 ? lowerLengthUnitString : lowerLengthUnitString + "s";
            }
            return "obs";
        }
    }
}
