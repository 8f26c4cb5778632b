/*
 * Describes an exchange rate between a base and a quote currency: an ExchangeRateUsdInformation
 * for each side, their rate series in raw and converted form, and the series names used.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    public interface IExchangeRateInformation
    {
        ExchangeRateUsdInformation Base { get; }

        ExchangeRateUsdInformation Quote { get; }

        Series BaseExchangeRateSeries { get; }

        Series QuoteExchangeRateSeries { get; }

        Series BaseExchangeRateSeriesConverted { get; }

        Series QuoteExchangeRateSeriesConverted { get; }

        string BaseSeriesName { get; }

        string QuoteSeriesName { get; }

        /// <summary>
        /// Prepare is asynchronous and takes the series catalog plus a Series-to-Series function,
        /// with a cache preference and cancellation.
        /// </summary>
        Task Prepare(ISeriesCatalog seriesCatalog, Func<Series, Series> convert, CachePreference cachePreference, CancellationToken cancellationToken);

        IEnumerable<string> UsedSeries { get; }
    }
}
