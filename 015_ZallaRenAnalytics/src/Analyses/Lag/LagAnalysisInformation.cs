/*
 * Registers the Lag transformation: accepts time and ordinal series, passes both kinds through
 * transitively and declares no output capabilities of its own.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Lag;

public sealed class LagAnalysisInformation : AnalysisInformationBase
{
    public override string AnalysisName => "Lag";

    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;

    public override string DisplayName => "Lag";

    public override string Description => "Lag or lead time series";

    public override AnalysisDataCapabilities InputCapabilities =>
        AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;

    public override AnalysisDataCapabilities TransitiveCapabilities =>
        AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
}
