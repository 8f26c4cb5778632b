/*
 * Fixed metadata for the formula analysis: a transformation that takes time series and outputs
 * series that are both time series and exposed series, with no transitive capabilities.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Formula
{
    public class FormulaAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName { get; } = "Formula";

        public override AnalysisGroupKind AnalysisGroup { get; } = AnalysisGroupKind.Transformations;

        public override string DisplayName { get; } = "Formula";

        public override string Description { get; } = "Perform calculations on series using the formula language.";

        public override AnalysisDataCapabilities InputCapabilities { get; } = AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        /// The two flags are combined, so the output carries both capabilities.
        /// </summary>
        public override AnalysisDataCapabilities OutputCapabilities { get; } = AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.ExposedSeries;

        public override AnalysisDataCapabilities TransitiveCapabilities { get; } = AnalysisDataCapabilities.None;
    }
}
