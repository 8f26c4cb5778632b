/*
 * Provides currency choices: a leading "None" entry followed by every currency from the exchange
 * rate provider. The list is built once, on first access, and then reused.
 */
using System;
using System.Collections.Generic;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Modules.SeriesEditor.ViewModels
{
    public sealed class CurrencyListProvider : ICurrencyListProvider
    {
        private readonly Lazy<List<ExchangeRateCurrencyInformation>> m_lazyTask;
        private readonly IExchangeRateProvider m_exchangeRateProvider;

        public CurrencyListProvider(IExchangeRateProvider exchangeRateProvider)
        {
            // LoadCurrencies reads m_exchangeRateProvider only when Currencies is first read,
            // which is after the next line has assigned it.
            m_lazyTask = new Lazy<List<ExchangeRateCurrencyInformation>>(LoadCurrencies);
            m_exchangeRateProvider = exchangeRateProvider;
        }

        private List<ExchangeRateCurrencyInformation> LoadCurrencies()
        {
            var currencies = new List<ExchangeRateCurrencyInformation>
            {
                new ExchangeRateCurrencyInformation(null, "None", "No currency", "Major")
            };
            // The provider's currencies are copied once, so later changes to them do not appear in
            // this list.
            currencies.AddRange(m_exchangeRateProvider.Currencies);
            return currencies;
        }

        public IReadOnlyCollection<ExchangeRateCurrencyInformation> Currencies => m_lazyTask.Value;
    }
}
