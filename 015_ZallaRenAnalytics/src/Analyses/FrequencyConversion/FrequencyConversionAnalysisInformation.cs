/*
 * Describes the frequency conversion analysis to the framework: its registry name, display name
 * and description, its place among transformations, and that it takes and produces time series.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
    public sealed class FrequencyConversionAnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        /// The analysis returns this object through its static instance as its AnalysisInformation.
        /// </summary>
        public override string AnalysisName => "FrequencyConversion";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;

        public override string DisplayName => "Frequency conversion";

        public override string Description => "Frequency converts the time series";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        /// No capability is listed as passing through from input to output.
        /// </summary>
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
