/*
 * Holds one forecast value for a series: the date in the forecast's timeseries, the date the value
 * relates to, and the value itself, which stays NaN until it is set.
 */
using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class ForecastObservation
    {
        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        [ManuscriptProperty("Date in the timeseries of the forecast", Default = null)]
        public string ObservationDate { get; set; }

        [ManuscriptProperty("Date whos value the forecast is related to")]
        public PointInTime ChangeSinceDate { get; set; }

        [ManuscriptProperty("The forecast value", Default = double.NaN)]
        public double Value { get; set; } = double.NaN;
    }
}
