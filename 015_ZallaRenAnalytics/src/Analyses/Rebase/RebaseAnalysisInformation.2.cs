/*
 * Supplies fixed descriptive metadata for the rebase analysis: its name, display name, description
 * and Process group. It also declares support for multiple channels in and out, with no transitive
 * capabilities.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.Analyses.Rebase;

public sealed class RebaseAnalysisInformation : AnalysisInformationBase
{
    public override string AnalysisName =>
        "Rebase";

    public override AnalysisGroupKind AnalysisGroup =>
        AnalysisGroupKind.Process;

    public override string DisplayName =>
        "Rebase";

    public override string Description =>
        "Rebases time series";

    public override AnalysisDataCapabilities InputCapabilities =>
        AnalysisDataCapabilities.MultipleChannels;

    public override AnalysisDataCapabilities OutputCapabilities =>
        AnalysisDataCapabilities.MultipleChannels;

    public override AnalysisDataCapabilities TransitiveCapabilities =>
        AnalysisDataCapabilities.None;
}
