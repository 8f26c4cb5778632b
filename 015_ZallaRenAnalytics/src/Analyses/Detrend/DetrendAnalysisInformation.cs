/*
 * Describes the Detrend analysis: a transformation named and displayed as Detrend that accepts
 * time and ordinal series, declares no output capability, and lists both series kinds as
 * transitive.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Detrend;

namespace ZallaRen.Analytics.Analyses.Detrend;

public class DetrendAnalysisInformation : AnalysisInformationBase
{
    public override string AnalysisName => "Detrend";
    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;
    public override string DisplayName => "Detrend";
    public override string Description => "Detrends input data";
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
}
