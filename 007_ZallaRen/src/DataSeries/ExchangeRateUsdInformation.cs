using System.Collections.Generic;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// A currency with the series of its spot exchange rate against the US dollar, one per
    /// frequency, as the currency list file names them.
    /// </summary>
    public class ExchangeRateUsdInformation : ExchangeRateCurrencyInformation
    {
        public ExchangeRateUsdInformation(string code, string name, string description, string group)
            : base(code, name, description, group)
        {
        }

        public List<(SeriesCalendarFrequency Frequency, string SeriesId)> SeriesByFrequency { get; } = new List<(SeriesCalendarFrequency Frequency, string SeriesId)>();
    }
}
