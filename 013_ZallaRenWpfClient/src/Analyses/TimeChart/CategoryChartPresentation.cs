/*
 * Specializes the shared chart presentation for category charts. It passes one static information
 * object to the base constructor, sets the default calendar frequency to Annual, takes channel
 * results from the ordinal series only, and lets through only lists flagged as ordinal.
 */
using System.Collections.Generic;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.TimeChart;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Communication.Entity;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.DataSeries;
using ZallaRen.Common;
using ZallaRen.Common.Entities;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public sealed class CategoryChartPresentation : ChartPresentationBase
    {
        /// <summary>
        /// Created once and shared by every instance, since each constructor passes this same
        /// object to the base.
        /// </summary>
        public static CategoryChartPresentationInformation CategoryChartPresentationInformation { get; } = new CategoryChartPresentationInformation();

        public CategoryChartPresentation(
            IDictionaryAttributeCollectionSource attributeCollectionSource,
            IConverter converter,
            IRecordFactory recordFactory,
            IDynamicTextProcessor dynamicTextProcessor,
            ITitleGenerator titleGenerator,
            IUsageCounter usageCounter) :
            base(CategoryChartPresentationInformation, attributeCollectionSource, converter, recordFactory, dynamicTextProcessor, titleGenerator, usageCounter)
        {
        }

        protected override SeriesCalendarFrequency DefaultFrequency => SeriesCalendarFrequency.Annual;

        /// <summary>
        /// Reads the ordinal series' channel results; the input is dereferenced without a null
        /// check.
        /// </summary>
        protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.OrdinalSeries.ChannelCalculationResults;
        }

        /// <summary>
        /// Keeps a list only when its IsOrdinal flag is set.
        /// </summary>
        protected override bool ListFilter(ListChannelCalculationResult list)
        {
            return list.IsOrdinal;
        }

    }
}
