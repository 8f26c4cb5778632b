/*
 * Configures the single-value currency converter so that each series index is turned into a time
 * through the calendar's GetTimeFromIndex.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.CurrencyConversion
{
    public class FirstValueCurrencyConverter : SingleValueCurrencyConverter
    {
        public FirstValueCurrencyConverter(IExchangeRateInformation exchangeRate) : 
            base(exchangeRate, (SeriesCalendar calendar, int index) => calendar.GetTimeFromIndex(index))
        {

        }
    }
}
