/*
 * Converts maturities between day counts, calendar units and year fractions on a 360-day
 * convention with 30-day months and 7-day weeks. Day counts are mapped to the largest unit that
 * fits and kept in that unit only when the count comes out whole. Unit counts go back to year
 * fractions through the per-unit day lengths, and year fractions are turned into readable text.
 * Maturities measured from a calendar date use actual/actual years instead.
 */
using System;

using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Numerics;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
    public static class MaturityHelper
    {
        public static Tuple<double, SeriesCalendarFrequency> TranslateDaysToUnitAndCount(double maturityDays)
        {
            double count;
            SeriesCalendarFrequency unit = SeriesCalendarFrequency.Daily;
            // Under 360 days, up to 6 stay daily, 7 to 29 become weeks, and the rest become
            // months. 360 and above become years.
            if (maturityDays < 360)
            {
                if (maturityDays <= 6)
                {
                    count = maturityDays;
                }
                else if (maturityDays >= 7 && maturityDays < 30)
                {
                    count = maturityDays / 7;
                    unit = SeriesCalendarFrequency.Weekly;
                }
                else
                {
                    count = maturityDays / 30;
                    unit = SeriesCalendarFrequency.Monthly;
                }
            }
            else
            {
                count = maturityDays / 360;
                unit = SeriesCalendarFrequency.Year;
            }

            int exp;
            bool sign;
            int digits;
            // The chosen unit is kept only when GetDoubleInfo succeeds and reports zero digits for
            // the count. Otherwise the raw day count is returned as Daily.
            if (NumericalUtilities.GetDoubleInfo(count, out sign, out exp, out digits) && digits == 0)
            {
                return Tuple.Create(count, unit);
            }

            return Tuple.Create(maturityDays, SeriesCalendarFrequency.Daily);
        }

        public static double GetMaturityLength(double count, SeriesCalendarFrequency unit)
        {
            int unitCount = GetUnitCount(unit);

            // Gives years on the 360-day basis, e.g. 6 Monthly is 6 * 30 / 360 = 0.5.
            return (count * unitCount) / 360.0;
        }

        public static string TranslateMaturityLength(IFormatProvider provider, ObservationValue maturityLength)
        {
            // The input is a year fraction. For example, 0.25 becomes 90 days, reaches the month
            // branch, and prints as "3 months".
            double days = maturityLength.Value * 360;
            if (days < 360)
            {
                if (days <= 6)
                {
                    // The plain concatenation ignores provider, so the day count is formatted with
                    // the current culture.
                    return NumericalUtilities.AreValuesApproximatelyEqual(days, 1.0) ? "1 day" : days + " days";
                }

                if (days >= 7 && days < 30)
                {
                    return NumericalUtilities.AreValuesApproximatelyEqual(days, 7.0) ? "1 week" : string.Format(provider, "{0:#.##} weeks", days / 7);
                }

                return NumericalUtilities.AreValuesApproximatelyEqual(days, 30.0) ? "1 month" : string.Format(provider, "{0:#.##} months", days / 30);
            }

            // Years print from the original fraction, so 1.5 gives "1.5 years". The #.## pattern
            // drops trailing zeros.
            return NumericalUtilities.AreValuesApproximatelyEqual(days, 360.0) ? "1 year" : string.Format(provider, "{0:#.##} years", maturityLength.Value);
        }

        public static int GetUnitCount(SeriesCalendarFrequency unit)
        {
            switch (unit)
            {
                // These day lengths match the thresholds used when translating days. Any unit not
                // listed throws.
                case SeriesCalendarFrequency.Year:
                    return 360;
                case SeriesCalendarFrequency.SemiAnnual:
                    return 360 / 2;
                case SeriesCalendarFrequency.QuadMonthly:
                    return 360 / 3;
                // Quarterly is 90 days and BiMonthly 60, both as whole fractions of the 360-day year.
                case SeriesCalendarFrequency.Quarterly:
                    return 360 / 4;
                case SeriesCalendarFrequency.BiMonthly:
                    return 360 / 6;
                case SeriesCalendarFrequency.Monthly:
                    return 360 / 12;
                case SeriesCalendarFrequency.Weekly:
                    return 7;
                case SeriesCalendarFrequency.Daily:
                    return 1;

                default:
                    throw new ArgumentOutOfRangeException("unit");
            }
        }

        public static double GetMaturityFromDate(DateTime toDate, YieldCurveDateDefinition dateSetting, SeriesCalendar seriesCalendar, int latestIndex)
        {
            // get date in raw double form
            int index = latestIndex;
            // For latest-value settings the caller's latestIndex is used. Otherwise the setting's
            // date is mapped onto the calendar.
            if (!dateSetting.RepresentsLatestValue)
            {
                index = dateSetting.Date.GetCalendarIndex(seriesCalendar, false);
            }

            DateTime fromDate = seriesCalendar.GetTimeFromIndex(index);
            // Unlike the 360-day helpers, this step measures actual/actual years between the two
            // dates.
            double maturity = fromDate.YearsActualActual(toDate);
            return maturity;
        }
    }
}
