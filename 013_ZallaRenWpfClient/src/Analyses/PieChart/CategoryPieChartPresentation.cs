/*
 * Supplies a pie chart presentation that works only on ordinal (category) data. It passes the base
 * class a shared static information object, hands it the channel results of the input's ordinal
 * series, and accepts only list results flagged as ordinal.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.PieChart;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    public sealed class CategoryPieChartPresentation : PieChartPresentationBase
    {
        /// <summary>
        /// One instance is shared by every presentation of this type and passed to the base
        /// constructor.
        /// </summary>
        public static CategoryPieChartPresentationInformation CategoryPieChartPresentationInformation { get; } = new CategoryPieChartPresentationInformation();

        public CategoryPieChartPresentation(IConverter converter, IRecordFactory recordFactory, IDynamicTextProcessor dynamicTextProcessor)
            : base(CategoryPieChartPresentationInformation, converter, recordFactory, dynamicTextProcessor)
        {
        }

        protected override IEnumerable<ChannelCalculationResult> GetCalculationResults(CalculationResult inputCalculationResult)
        {
            return inputCalculationResult.OrdinalSeries.ChannelCalculationResults;
        }

        protected override bool ListFilter(ListChannelCalculationResult list)
        {
            return list.IsOrdinal;
        }
    }
}
