/*
 * Registers Smoothing as a transformation analysis that accepts time series and ordinal series and
 * passes both kinds through.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Smoothing
{
    public sealed class SmoothingAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "Smoothing";
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;
        public override string DisplayName => "Smoothing";
        public override string Description => "Smooth time series";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
        /// <summary>
        /// Adds no data kind of its own; the time and ordinal kinds it receives are listed as
        /// transitive instead.
        /// </summary>
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
    }
}
