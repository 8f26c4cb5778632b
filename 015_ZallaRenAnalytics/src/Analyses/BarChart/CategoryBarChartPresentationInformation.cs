using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// This is the analysis information of the CategoryBarChartPresentation analysis.
    /// </summary>
    public sealed class CategoryBarChartPresentationInformation : BarChartPresentationInformationBase
    {
        /// <inheritdoc />
        public override string AnalysisName => "OrdinalBarChart";

        /// <inheritdoc />
        public override string DisplayName => "Bar chart";

        /// <inheritdoc />
        public override string Description => "A bar chart";

        /// <inheritdoc />
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

        /// <inheritdoc />
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart | AnalysisDataCapabilities.Presentation | AnalysisDataCapabilities.InterestingInputInformation;

        /// <inheritdoc />
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;

        /// <inheritdoc />
        public override IEnumerable<ColumnInformation> ColumnTypes => ColumnInformation.CategoryColumnInformationInstances;
    }
}
