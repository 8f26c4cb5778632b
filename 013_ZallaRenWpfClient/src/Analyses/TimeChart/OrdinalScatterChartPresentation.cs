/*
 * Adapts the shared chart presentation to ordinal scatter data. The constructor passes the static
 * presentation information and the injected services to the base. The overrides set a
 * fifteen-minute default frequency, take channel results only from the ordinal series of a
 * calculation result, and keep only lists flagged as ordinal. The base class decides when each
 * override is called.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Collections;
using ZallaRen.Communication.Entity;
using ZallaRen.DataSeries;
using ZallaRen.Utilities;
using System.Collections.Generic;
using ZallaRen.UsageStatistics;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    /// <summary>
    /// Ordinal chart presentation class.
    /// </summary>
    public sealed class OrdinalScatterChartPresentation : ChartPresentationBase
    {
        protected override SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.FifteenMinute;

        /// <summary>
        /// OrdinalScatterChartPresentation constructor.
        /// </summary>
        public OrdinalScatterChartPresentation(
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            IConverter converter,
            IRecordFactory recordFactory,
            IDynamicTextProcessor dynamicTextProcessor,
            ITitleGenerator titleGenerator,
            IUsageCounter usageCounter)
            : base(OrdinalScatterChartPresentationInformation, attributeCollectionSource, converter, recordFactory
                , dynamicTextProcessor, titleGenerator, usageCounter)
        {
        }

        /// <summary>
        /// Reads only OrdinalSeries, so channels in any other series of the same calculation result
        /// never reach this presentation.
        /// </summary>
        protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.OrdinalSeries.ChannelCalculationResults;
        }

        /// <summary>
        /// Returns the list's IsOrdinal flag, so lists not marked ordinal are rejected by this
        /// filter.
        /// </summary>
        protected override bool ListFilter(ListChannelCalculationResult list)
        {
            return list.IsOrdinal;
        }

        /// <summary>
        /// Channel presentation information about this presentation.
        /// </summary>
        public static OrdinalScatterChartPresentationInformation OrdinalScatterChartPresentationInformation { get; } = new OrdinalScatterChartPresentationInformation();
    }
}
