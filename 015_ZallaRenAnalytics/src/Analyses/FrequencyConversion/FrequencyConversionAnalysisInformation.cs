using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.FrequencyConversion
{
    /// <summary>
    /// Registration data for the analysis; it takes series and outputs series.
    /// </summary>
    public sealed class FrequencyConversionAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "FrequencyConversion";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Data;

        public override string DisplayName => "Frequency conversion";

        public override string Description => "Frequency converts the time series";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Series;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Series;

        /// <summary>
        /// Undefined: no capability passes through unchanged.
        /// </summary>
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.Undefined;
    }
}
