using System;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.Aggregate;

/// <summary>
/// The aggregations of <see cref="AggregateAnalysis"/>: a running sum (or, for percentage
/// changes, a compounded change) over the whole range or restarting in each period, and a
/// rolling sum over one period's length. Missing values give a missing result and leave the
/// running total untouched.
/// </summary>
internal static class AggregateCalculations
{
    public static ObservationValueCollection CalculateAggregateAll(this ObservationValueCollection observations, int startIndex, bool percentage)
        => Aggregate(observations, startIndex, percentage, null, default);

    public static ObservationValueCollection CalculateAggregatePeriod(this ObservationValueCollection observations, SeriesCalendar calendar, SeriesCalendarFrequency frequency, bool percentage)
        => Aggregate(observations, observations.StartIndex, percentage, calendar, frequency);

    public static ObservationValueCollection CalculateSumPeriod(this ObservationValueCollection observations, SeriesCalendar calendar, SeriesCalendarFrequency frequency)
    {
        // The window is the number of observations in one period of the given frequency, e.g.
        // 12 for monthly data summed per year.
        int window = Math.Max(1, (int)Math.Round(calendar.GetObservationCountInOtherFrequency(frequency)));
        var result = new ObservationValue[observations.Count];
        for (int i = 0; i < result.Length; i++)
        {
            if (i + 1 < window)
            {
                result[i] = ObservationValue.Missing;
                continue;
            }

            double sum = 0;
            bool forecast = false;
            for (int k = i + 1 - window; k <= i; k++)
            {
                var value = observations[observations.StartIndex + k];
                sum += value.Value;
                forecast |= value.IsForecast;
            }

            result[i] = new ObservationValue(sum, forecast ? ObservationProperties.Forecast : ObservationProperties.None);
        }

        return new ObservationValueCollection(result, observations.StartIndex);
    }

    private static ObservationValueCollection Aggregate(ObservationValueCollection observations, int startIndex, bool percentage, SeriesCalendar? calendar, SeriesCalendarFrequency frequency)
    {
        int count = Math.Max(0, observations.StartIndex + observations.Count - startIndex);
        var result = new ObservationValue[count];
        double total = 0;
        (int Year, int Ordinal)? period = null;
        bool forecast = false;
        for (int i = 0; i < count; i++)
        {
            int index = startIndex + i;
            if (calendar != null)
            {
                SeriesCalendar.GetOrdinalWithinYear(calendar.GetTimeFromIndex(index), frequency, out int year, out int ordinal);
                if (period != (year, ordinal))
                {
                    period = (year, ordinal);
                    total = 0;
                }
            }

            var value = observations[index];
            forecast |= value.IsForecast;
            if (value.IsMissing)
            {
                result[i] = ObservationValue.Missing;
                continue;
            }

            // Percentage changes compound: 10 % then 10 % give 21 %.
            total = percentage ? ((1 + total / 100) * (1 + value.Value / 100) - 1) * 100 : total + value.Value;
            result[i] = new ObservationValue(total, forecast ? ObservationProperties.Forecast : ObservationProperties.None);
        }

        return new ObservationValueCollection(result, startIndex);
    }
}
