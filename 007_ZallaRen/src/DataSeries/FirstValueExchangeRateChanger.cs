/*
 * Converts an observation between currencies at a given date by multiplying by the quote series
 * rate and dividing by the base series rate.
 */
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries;

public class FirstValueExchangeRateChanger
{
    public FirstValueExchangeRateChanger(Series? baseCurrencySeries, Series? quoteCurrencySeries)
    {
        BaseCurrencySeriesWithForecasts  = baseCurrencySeries;
        QuoteCurrencySeriesWithForecasts = quoteCurrencySeries;
    }

    private Series? BaseCurrencySeriesWithForecasts { get; }
    private Series? QuoteCurrencySeriesWithForecasts { get; }

    public ObservationValue Change(ObservationValue value, DateTime dateForConversion)
    {
        ObservationValue GetValue(Series? series)
        {
            // A null series counts as a rate of 1.0, so only the other side affects the result.
            if (series == null)
            {
                return new(1.0);
            }

            // The index is clamped to the last stored observation, so dates past the end of the
            // series reuse the last value. Example: with StartIndex 0, 10 observations and a date
            // index of 14, index 9 is used.
            var index = Math.Min(series.Calendar.GetIndexFromTime(dateForConversion),
                                 series.Observations.StartIndex + series.Observations.Count - 1);
            // Walks back to the latest non-missing observation. If there is none down to
            // StartIndex, Missing is returned.
            while (series.Observations[index].IsMissing)
            {
                index--;
                if (index < series.Observations.StartIndex)
                {
                    return ObservationValue.Missing;
                }
            }

            return series.Observations[index];
        }
        return value * GetValue(QuoteCurrencySeriesWithForecasts) / GetValue(BaseCurrencySeriesWithForecasts);
    }
}
