/*
 * Exposes a channel's input id, its Series, and whether input failed, with error text.
 */
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public interface ISeriesProperties
    {
        string InputChannelId { get; }
        Series Series { get; }
        bool HasInputError { get; }
        string ErrorText { get; }
    }
}
