/*
 * Describes the Rebase analysis to the framework as a transformation that takes and produces time
 * series and passes no capabilities on transitively.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.Analyses.Rebase
{
    public sealed class RebaseAnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        /// The internal name and the display name are the same fixed string.
        /// </summary>
        public override string AnalysisName => "Rebase";
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;
        public override string DisplayName => "Rebase";
        public override string Description => "Rebases time series";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
