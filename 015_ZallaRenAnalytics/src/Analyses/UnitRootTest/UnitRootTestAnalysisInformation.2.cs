/*
 * Describes the unit root test to the analysis framework: its name, display name and description,
 * and its time series grouping. It accepts series as input, outputs partial reports only and
 * declares no transitive capabilities.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
    public sealed class UnitRootTestAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "UnitRootTest";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.TimeSeries;

        public override string DisplayName => "Unit root test";

        public override string Description => "Perform unit root tests";

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Series;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.PartialReporting;

        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
