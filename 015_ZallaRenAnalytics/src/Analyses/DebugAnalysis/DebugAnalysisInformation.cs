/*
 * Describes the Debug analysis: it is named and displayed as Debug in the presentation group,
 * accepts time and ordinal series, declares no output capability, and lists both series kinds as
 * transitive.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.DebugAnalysis;

public class DebugAnalysisInformation : AnalysisInformationBase
{
    public override string AnalysisName => "Debug";
    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;
    public override string DisplayName => "Debug";
    public override string Description => "Displays debug information of Lists and TimeSeries";
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
}
