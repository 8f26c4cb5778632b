/*
 * Declares a two-stage contract for processing a list of series. Prepare takes the input
 * references, properties, target currency, an exchange-rate delegate, calendar frequency, merge
 * mode, weekday mask, data range and cache preference. Process takes only a progress tracker and
 * cache preference. Results, exchange-rate entities and exchange-rate series are exposed as
 * read-only collections.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Communication;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public interface ISeriesListProcessor
    {
        Task Prepare(IEnumerable<EntityReference> inputs, SeriesListInputProperties properties,
            string currency, SeriesListProcessor.GetExchangeRateInfo getExchangeRateInfo,
            ProgressReportTracker progressReportTracker,
            SeriesCalendarFrequency frequency, SeriesCalendarMergeMode calendarMergeMode,
            Weekdays dayMask, PointInTime dataRangeStart, PointInTime dataRangeEnd, CachePreference cachePreference);
        Task Process(ProgressReportTracker progressReportTracker, CachePreference cachePreference);

        IReadOnlyCollection<(IEntity Entity, string Title)> ExchangeRateEntities { get; }
        IReadOnlyDictionary<string, Series> ExchangeRateSeries { get; }
        IReadOnlyCollection<ProcessorResult> Results { get; }
    }
}
