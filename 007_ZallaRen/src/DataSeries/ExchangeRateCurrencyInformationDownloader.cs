/*
 * Downloads the currency list XML through the file loader and walks each `CurrencyGroup` and each
 * `Currency` inside it. It looks up each currency's `PriceCurrency` code in the "Currency"
 * dictionary attribute and builds one `ExchangeRateUsdInformation` per currency found. Each result
 * holds that currency's spot, USD-based series keyed by frequency. Currencies not found in the
 * dictionary are logged and dropped. Currencies that are found but have no usable series are
 * logged and still returned. Groups and currencies are read one after another, so the output
 * follows document order.
 */
using System;
using ZallaRen.Common.Logging;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Logging;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries
{
    public class ExchangeRateCurrencyInformationDownloader : IExchangeRateCurrencyInformationDownloader
    {
        /// <summary>
        /// Every element and attribute is looked up as a name in this namespace, so names without
        /// it are not matched.
        /// </summary>
        private static readonly XNamespace XmlNamespace = "http://schemas.garderen.eu/2009/configuration/currencylist";

        /// <summary>
        /// Compared case-sensitively with each series' `BaseCurrency` attribute; only series whose
        /// value equals this string exactly are kept.
        /// </summary>
        private const string UsdCurrencyId = "usd";
        private const string CurrencyListFileId = "client/config/CurrencyList.xml";

        private readonly IFileLoader m_fileLoader;
        private readonly IDictionaryAttributeCollectionSource m_dictionaryAttributeCollectionSource;
        private readonly ILogger m_logger;

        public ExchangeRateCurrencyInformationDownloader(
            IFileLoader fileLoader,
            IDictionaryAttributeCollectionSource dictionaryAttributeCollectionSource,
            ILogger logger)
        {
            m_fileLoader = fileLoader;
            m_dictionaryAttributeCollectionSource = dictionaryAttributeCollectionSource;
            m_logger = logger;
        }

        public async Task<IEnumerable<ExchangeRateUsdInformation>> DownloadExchangeRates(CancellationToken cancellationToken)
        {
            // The cancellation token is passed to the loader, and the wrapped result is unwrapped
            // on the next statement.
            var currencyList = await m_fileLoader.DownloadXmlFileAsync(
                    CurrencyListFileId,
                    CachePreference.DownloadIfExpired,
                    "config.general",
                    cancellationToken)
                .ConfigureAwait(false);

            var root = currencyList.Result("Failed to load exchange rates.").Root;
            // A document without a root element raises `XmlException` instead of yielding an empty
            // list.
            if (root == null)
            {
                throw new XmlException("Document " + CurrencyListFileId + " does not contain root element");
            }

            var currencies = new List<ExchangeRateUsdInformation>();
            // Each group is awaited before the next starts, so dictionary lookups run one at a
            // time.
            foreach (var currencyGroupElement in root.Elements(XmlNamespace + "CurrencyGroup"))
            {
                currencies.AddRange(await ReadCurrencyGroup(currencyGroupElement, cancellationToken).ConfigureAwait(false));
            }

            return currencies;
        }

        private async Task<IEnumerable<ExchangeRateUsdInformation>> ReadCurrencyGroup(XElement groupElement, CancellationToken cancellationToken)
        {
            // The explicit string cast gives null when the attribute is missing, so `groupName`
            // may be null.
            var groupName = (string)groupElement.Attribute(XmlNamespace + "Name");

            IList<ExchangeRateUsdInformation> currencies = new List<ExchangeRateUsdInformation>();
            foreach (var element in groupElement.Elements(XmlNamespace + "Currency"))
            {
                // Cancellation is checked once per `Currency` element, so a long list stops
                // between currencies rather than midway through one.
                cancellationToken.ThrowIfCancellationRequested();

                var priceCurrency = (string)element.Attribute(XmlNamespace + "PriceCurrency");
                // A missing `PriceCurrency` skips the lookup and falls into the else branch, which
                // logs the warning with a null code.
                var attribute = priceCurrency == null
                    ? null
                    : await TryGetCurrency(priceCurrency, cancellationToken).ConfigureAwait(false);

                if (attribute != null)
                {
                    var exchangeRate = new ExchangeRateUsdInformation(attribute.Value.ToString(), attribute.Description, attribute.Comment, groupName);
                    foreach (var seriesElement in element.Elements(XmlNamespace + "Series"))
                    {
                        // A missing `Maturity` counts as 0; for example, `Maturity="3"` is skipped
                        // as non-spot while no attribute is kept.
                        var maturity = (int?)seriesElement.Attribute(XmlNamespace + "Maturity") ?? 0;
                        if (maturity != 0)
                        {
                            // ignore non spot series.
                            continue;
                        }

                        var seriesId = (string)seriesElement.Attribute(XmlNamespace + "Id");
                        var baseCurrency = (string)seriesElement.Attribute(XmlNamespace + "BaseCurrency");

                        // A missing base currency is only logged here; the next check then drops
                        // the series because null never equals "usd".
                        if (baseCurrency == null)
                        {
                            m_logger.LogWarningFormat("No base currency set on exchange series '{0}' in file '{1}'", seriesId, CurrencyListFileId);
                        }

                        if (baseCurrency != UsdCurrencyId)
                        {
                            // ignore non USD based series.
                            continue;
                        }

                        var frequency = (string)seriesElement.Attribute(XmlNamespace + "Frequency");
                        if (frequency == null)
                        {
                            m_logger.LogWarningFormat("Frequency attribute is missing in currency list file {0}", CurrencyListFileId);
                            continue;
                        }

                        // `Enum.Parse` is case-sensitive and throws on an unknown frequency name.
                        // Nothing here catches that, so one bad value ends the whole download.
                        var seriesCalendarFrequency = (SeriesCalendarFrequency)Enum.Parse(typeof(SeriesCalendarFrequency), frequency);
                        exchangeRate.SeriesByFrequency.Add((seriesCalendarFrequency, seriesId));
                    }

                    // The currency is still added below even with no series; the warning is the
                    // only trace.
                    if (exchangeRate.SeriesByFrequency.Count == 0)
                    {
                        m_logger.LogWarningFormat("Exchange rate with code {0} is missing Series information and will be ignored.", priceCurrency);
                    }

                    currencies.Add(exchangeRate);
                }
                else
                {
                    m_logger.LogWarningFormat("Currency with code '{0}' exists in currency file but not in dictionary attribute collection.", priceCurrency);
                }
            }

            return currencies;
        }

        /// <summary>
        /// The caller passes the price currency code as `seriesId` and treats a null result as not
        /// found.
        /// </summary>
        private ValueTask<DictionaryAttributeValue?> TryGetCurrency(string seriesId, CancellationToken cancellationToken)
        {
            return m_dictionaryAttributeCollectionSource.AttributeCollection.TryGetAttributeValue("Currency", seriesId, cancellationToken);
        }
    }
}
