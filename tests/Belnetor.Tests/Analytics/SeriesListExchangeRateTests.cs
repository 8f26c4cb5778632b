/*
 * Checks which frequency of exchange rate a series list requests when it converts a series'
 * currency. A recording provider is the only real dependency given to a RelativeReferenceHelper,
 * and it stores every request it receives. The test makes two lookups for the same quarterly DKK
 * series, the first with the default method and the second with Last. It then compares the
 * recorded requests in call order. The provider answers with no rate, so only the requests are
 * checked and no conversion.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;
using ZallaRen.DataSeries;

namespace Belnetor.Tests.Analytics;

/// <summary>
/// The exchange rates that a series list asks for to convert a series' currency: the legacy
/// conversion (the default) uses rates of the series' own frequency, every other method daily rates.
/// </summary>
public class SeriesListExchangeRateTests
{
    [Fact]
    public async Task TheLegacyConversionAsksForRatesOfTheSeriesFrequencyAndTheOthersForDailyRates()
    {
        // Requests are appended in call order, so the assertion can tell the two lookups apart by
        // their position.
        var rates = new RecordingExchangeRateProvider();
        var helper = new RelativeReferenceHelper(null, null, null, null, null, null, null, null, null, null, null, null, null,
            errorSink: null, exchangeRateProvider: rates, sourceIdCatalog: null, seriesSerializer: null);
        // The Currency and Frequency metadata feed the request: DKK becomes the base currency, and
        // quarterly is the frequency the legacy method asks for.
        var entity = new BasicEntity("ih:mb:dkgdp", "TimeSeries",
            new MetaAttributeCollection { { "Currency", "DKK" }, { "Frequency", "quarterly" } }.MakeReadOnly());

        // No method is passed here, so the default applies, and the assertion expects it to ask
        // for quarterly rates.
        await helper.GetExchangeRateInformation(entity, "USD", CachePreference.DownloadIfExpired, CancellationToken.None);
        await helper.GetExchangeRateInformation(entity, "USD", CachePreference.DownloadIfExpired, CancellationToken.None, CurrencyConversionMethod.Last);

        Assert.Equal(new[] { ("DKK", "USD", SeriesCalendarFrequency.Quarterly), ("DKK", "USD", SeriesCalendarFrequency.Daily) }, rates.Requests);
    }

    /// <summary>
    /// Records each rate request and answers it with a null rate. Listing all currencies is not
    /// expected, and it throws if it is called.
    /// </summary>
    private sealed class RecordingExchangeRateProvider : IExchangeRateProvider
    {
        public List<(string, string, SeriesCalendarFrequency)> Requests { get; } = new();

        public Task<IExchangeRateInformation> FindExchangeRateInformation(string baseCurrency, string quoteCurrency, SeriesCalendarFrequency frequency, CachePreference cachePreference, CancellationToken cancellationToken)
        {
            Requests.Add((baseCurrency, quoteCurrency, frequency));
            return Task.FromResult<IExchangeRateInformation>(null);
        }

        public Task<IReadOnlyDictionary<string, ExchangeRateUsdInformation>> GetAllCurrenciesAsync(CachePreference cachePreference, CancellationToken cancellationToken) =>
            throw new System.NotSupportedException();
    }
}
