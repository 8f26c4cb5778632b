/*
 * Configures the single-value currency converter to turn each series index into a time through the
 * calendar's GetEndTimeFromIndex rather than GetTimeFromIndex.
 */
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.DataSeries.CurrencyConversion
{
    public class LastValueCurrencyConverter : SingleValueCurrencyConverter
    {
        public LastValueCurrencyConverter(IExchangeRateInformation exchangeRate) :
            base(exchangeRate, (SeriesCalendar calendar, int index) => calendar.GetEndTimeFromIndex(index))
        {

        }
    }
}
