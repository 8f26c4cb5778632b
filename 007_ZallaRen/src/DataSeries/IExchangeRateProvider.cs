/*
 * Looks up exchange rate information for a base and quote currency at a calendar frequency, and
 * lists all currencies keyed by string; both calls are asynchronous and take a cache preference
 * and a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    public interface IExchangeRateProvider
    {
        Task<IExchangeRateInformation> FindExchangeRateInformation(string baseCurrency, string quoteCurrency, SeriesCalendarFrequency frequency, CachePreference cachePreference, CancellationToken cancellationToken);

        Task<IReadOnlyDictionary<string, ExchangeRateUsdInformation>> GetAllCurrenciesAsync(CachePreference cachePreference, CancellationToken cancellationToken);
    }
}
