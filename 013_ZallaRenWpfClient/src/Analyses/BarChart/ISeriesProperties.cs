/*
 * Exposes a series with its input channel id, an input error flag and error text.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public interface ISeriesProperties
    {
        string InputChannelId { get; }
        Series Series { get; }
        bool HasInputError { get; }
        string ErrorText { get; }
    }
}
