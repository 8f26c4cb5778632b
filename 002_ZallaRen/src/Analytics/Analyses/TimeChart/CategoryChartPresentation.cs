/*
 * Adapts the shared chart presentation base for category charts. It passes the category
 * presentation information and every injected service straight to the base constructor, then
 * overrides three hooks: a monthly default frequency, channel results taken from the input's
 * ordinal series, and a filter that keeps only ordinal list results.
 */
namespace ZallaRen.Analytics.Analyses.TimeChart
{
    using ZallaRen.Analytics.DynamicText;
    using ZallaRen.Analytics.Document;
    using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
    using ZallaRen.Common;
    using ZallaRen.Common.Entities;
    using ZallaRen.Communication.Entity;
    using ZallaRen.UsageStatistics;
    using System.Collections.Generic;

    public sealed class CategoryChartPresentation : ChartPresentationBase
    {
        public CategoryChartPresentation(IDictionaryAttributeCollectionSource attributeCollectionSource, IConverter converter, RecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor, ITitleGenerator titleGenerator, IUsageCounter usageCounter, IClock clock)
            : base(CategoryChartPresentationInformation.Instance, attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator, usageCounter, clock)
        {
        }

        protected override SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.Monthly;

        /// <summary>
        /// Results come only from the ordinal series of the calculation result, so other series in
        /// the same result are not read here.
        /// </summary>
        protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult) => inputCalculationResult.OrdinalSeries.ChannelCalculationResults;

        /// <summary>
        /// Non-ordinal lists are rejected, which matches the ordinal source chosen above.
        /// </summary>
        protected override bool ListFilter(ListChannelCalculationResult list) => list.IsOrdinal;
    }
}
