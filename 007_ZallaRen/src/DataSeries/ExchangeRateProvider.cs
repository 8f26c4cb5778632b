/*
 * Keeps one download of the currency list, keyed case-insensitively by code, and builds
 * exchange-rate information for a currency pair from it. GetAllCurrenciesAsync shares a single
 * download task until it fails, is canceled, or a caller avoids the cache.
 * FindExchangeRateInformation looks up both codes and picks a rate-series name for each by
 * frequency. The returned information holds no series until Prepare loads and converts them, so
 * Prepare must run before the series properties are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.DataSeries
{
    /// <summary>
    /// The currencies of the server's currency list and the exchange rate between two of them:
    /// each currency's spot rate against the US dollar, in the series of the asked frequency (or the
    /// nearest lower one, else the nearest higher one). The dollar has no series: its rate is 1.
    /// </summary>
    public sealed class ExchangeRateProvider : IExchangeRateProvider
    {
        /// <summary>
        /// Compared ignoring case everywhere; the dollar needs no entry in the downloaded list.
        /// </summary>
        private const string UsDollar = "USD";

        private readonly IExchangeRateCurrencyInformationDownloader m_downloader;

        /// <summary>
        /// Null until the first request. A task still running is handed to every caller, so they
        /// all share one download.
        /// </summary>
        private Task<IReadOnlyDictionary<string, ExchangeRateUsdInformation>>? m_currencies;

        public ExchangeRateProvider(IExchangeRateCurrencyInformationDownloader downloader)
        {
            m_downloader = downloader;
        }

        public Task<IReadOnlyDictionary<string, ExchangeRateUsdInformation>> GetAllCurrenciesAsync(CachePreference cachePreference, CancellationToken cancellationToken)
        {
            // A failed or canceled download is retried on the next call. A finished one is reused
            // until a caller asks to avoid the cache.
            if (m_currencies == null || m_currencies.IsFaulted || m_currencies.IsCanceled || cachePreference == CachePreference.AvoidCache)
            {
                // The token of the call that starts the download is the only one that can cancel
                // it, for every caller sharing the task.
                m_currencies = Download(cancellationToken);
            }

            return m_currencies;
        }

        public async Task<IExchangeRateInformation> FindExchangeRateInformation(string baseCurrency, string quoteCurrency, SeriesCalendarFrequency frequency, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            var currencies = await GetAllCurrenciesAsync(cachePreference, cancellationToken).ConfigureAwait(false);
            // A code missing from the list falls back to a dollar entry with no series only when
            // it is USD, in any case. Any other unknown code throws.
            ExchangeRateUsdInformation Find(string code) =>
                currencies.TryGetValue(code, out var currency) ? currency
                : string.Equals(code, UsDollar, StringComparison.OrdinalIgnoreCase) ? new ExchangeRateUsdInformation(UsDollar, "US dollar", "US dollar", string.Empty)
                : throw new KeyNotFoundException("The currency " + code + " is not in the currency list");
            return new ExchangeRateInformation(Find(baseCurrency), Find(quoteCurrency), frequency);
        }

        private async Task<IReadOnlyDictionary<string, ExchangeRateUsdInformation>> Download(CancellationToken cancellationToken)
        {
            var currencies = await m_downloader.DownloadExchangeRates(cancellationToken).ConfigureAwait(false);
            // Case-insensitive keys let lookups match a code written in any case.
            var result = new Dictionary<string, ExchangeRateUsdInformation>(StringComparer.OrdinalIgnoreCase);
            // Entries without a code cannot be keyed and are left out.
            foreach (var currency in currencies.Where(c => c.Code != null))
            {
                // Assigning through the indexer means a repeated code keeps its last entry instead
                // of throwing.
                result[currency.Code!] = currency;
            }

            return result;
        }

        /// <summary>
        /// Pairs two currencies with the rate-series name chosen for each at the asked frequency.
        /// The four series properties stay null until Prepare sets them.
        /// </summary>
        private sealed class ExchangeRateInformation : IExchangeRateInformation
        {
            public ExchangeRateInformation(ExchangeRateUsdInformation baseCurrency, ExchangeRateUsdInformation quoteCurrency, SeriesCalendarFrequency frequency)
            {
                Base = baseCurrency;
                Quote = quoteCurrency;
                BaseSeriesName = SeriesName(baseCurrency, frequency);
                QuoteSeriesName = SeriesName(quoteCurrency, frequency);
            }

            public ExchangeRateUsdInformation Base { get; }

            public ExchangeRateUsdInformation Quote { get; }

            public Series BaseExchangeRateSeries { get; private set; } = null!;

            public Series QuoteExchangeRateSeries { get; private set; } = null!;

            public Series BaseExchangeRateSeriesConverted { get; private set; } = null!;

            public Series QuoteExchangeRateSeriesConverted { get; private set; } = null!;

            public string BaseSeriesName { get; }

            public string QuoteSeriesName { get; }

            public IEnumerable<string> UsedSeries => new[] { BaseSeriesName, QuoteSeriesName };

            /// <summary>
            /// Loads the two rate series (not the dollar's) and converts them as the caller needs them.
            /// </summary>
            public async Task Prepare(ISeriesCatalog seriesCatalog, Func<Series, Series> convert, CachePreference cachePreference, CancellationToken cancellationToken)
            {
                // The dollar's placeholder name is filtered out, and a pair naming the same series
                // twice loads it once.
                var names = UsedSeries.Where(IsSeries).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                var loaded = await Task.WhenAll(seriesCatalog.LoadSeriesAsync(names.Select(n => new ItemRequest(n)), new CalculationContext(cachePreference), cancellationToken)).ConfigureAwait(false);
                // Each name is paired with the load result at the same position, and the results
                // are kept by name, ignoring case, for the two lookups below.
                var series = names.Zip(loaded, (name, result) => (name, result.Result())).ToDictionary(p => p.name, p => p.Item2, StringComparer.OrdinalIgnoreCase);
                // A dollar side gets no series and stays null, which also leaves its converted
                // series null.
                BaseExchangeRateSeries = IsSeries(BaseSeriesName) ? series[BaseSeriesName] : null!;
                QuoteExchangeRateSeries = IsSeries(QuoteSeriesName) ? series[QuoteSeriesName] : null!;
                // convert is applied only to loaded series, once per side, even when both sides
                // share one series.
                BaseExchangeRateSeriesConverted = BaseExchangeRateSeries != null ? convert(BaseExchangeRateSeries) : null!;
                QuoteExchangeRateSeriesConverted = QuoteExchangeRateSeries != null ? convert(QuoteExchangeRateSeries) : null!;
            }

            /// <summary>
            /// Matches the "usd" name that SeriesName gives the dollar as well as USD itself,
            /// because the comparison ignores case.
            /// </summary>
            private static bool IsSeries(string name) => !string.Equals(name, UsDollar, StringComparison.OrdinalIgnoreCase);

            private static string SeriesName(ExchangeRateUsdInformation currency, SeriesCalendarFrequency frequency)
            {
                // The dollar, and any currency listed without series, get the name "usd". Prepare
                // then treats that name as the dollar and does not load it.
                if (string.Equals(currency.Code, UsDollar, StringComparison.OrdinalIgnoreCase) || currency.SeriesByFrequency.Count == 0)
                {
                    return "usd";
                }

                // Candidates at or below the asked frequency come first, nearest first, then those
                // above it, nearest first, comparing by enum order. With series at the second and
                // fifth values and the fourth asked, the second wins; with the first asked, the
                // fifth wins.
                var lower = currency.SeriesByFrequency.Where(s => s.Frequency <= frequency).OrderByDescending(s => s.Frequency);
                var higher = currency.SeriesByFrequency.Where(s => s.Frequency > frequency).OrderBy(s => s.Frequency);
                // The sequence is never empty here, since a currency with no series returned
                // above.
                return lower.Concat(higher).First().SeriesId;
            }
        }
    }
}
