/*
 * Contract for fetching currency descriptions with their USD-based exchange rate series,
 * cancellable by token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ZallaRen.DataSeries
{
    public interface IExchangeRateCurrencyInformationDownloader
    {
        Task<IEnumerable<ExchangeRateUsdInformation>> DownloadExchangeRates(CancellationToken cancellationToken);
    }
}
