/*
 * Loads the units, classes and currencies that a document's series can take and keeps them as
 * read-only lists. The lists stay empty until Initialize completes. The three loads run at the
 * same time and are awaited together, so if any one fails, Initialize fails and all three lists
 * keep their previous contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Communication;
using ZallaRen.DataSeries;
using ZallaRen.WpfClient.Modules.ExcelProvider;

namespace ZallaRen.WpfClient.Modules.SeriesEditor
{
    /// <summary>
    /// The units, classes and currencies that a series kept in a document can take, loaded as the
    /// in-house series editor loads them.
    /// </summary>
    public sealed class DocumentSeriesAttributeValueProvider : IDocumentSeriesAttributeValueProvider
    {
        private readonly IInHouseAttributeValueProvider m_attributeValues;
        private readonly IExchangeRateProvider m_exchangeRateProvider;

        public DocumentSeriesAttributeValueProvider(IInHouseAttributeValueProvider attributeValues, IExchangeRateProvider exchangeRateProvider)
        {
            m_attributeValues = attributeValues;
            m_exchangeRateProvider = exchangeRateProvider;
        }

        public IReadOnlyList<AttributeValueViewModel> Units { get; private set; } = Array.Empty<AttributeValueViewModel>();

        public IReadOnlyList<AttributeValueViewModel> Classes { get; private set; } = Array.Empty<AttributeValueViewModel>();

        public IReadOnlyList<ExchangeRateCurrencyInformation> Currencies { get; private set; } = Array.Empty<ExchangeRateCurrencyInformation>();

        public async Task Initialize()
        {
            var unitTask = m_attributeValues.GetSortedValues("Unit", true);
            var classTask = m_attributeValues.GetSortedValues("Class", true);
            var currenciesTask = m_exchangeRateProvider.GetAllCurrenciesAsync(CachePreference.DownloadIfExpired, CancellationToken.None);
            // Because of ConfigureAwait(false), the lists may be assigned on a thread-pool thread
            // rather than on the caller's thread.
            await Task.WhenAll(unitTask, classTask, currenciesTask).ConfigureAwait(false);

            Units = unitTask.Result;
            Classes = classTask.Result;
            // Only the currency information values are kept; the result's keys are dropped.
            Currencies = currenciesTask.Result.Values.ToList<ExchangeRateCurrencyInformation>();
        }
    }
}
