using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;

namespace ZallaRen.Analytics.Analyses.YieldCurve;

/// <summary>
/// Provides information about the yield curve analysis.
/// </summary>
public sealed class YieldCurveAnalysisInformation : AnalysisInformationBase
{
    /// <summary>
    /// The display name of the analysis.
    /// </summary>
    public override string AnalysisName => "YieldCurve";

    /// <summary>
    /// The group that the analysis belongs to.
    /// </summary>
    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.FixedIncome;

    /// <summary>
    /// A user friendly name that is used when displaying the analysis UI.
    /// </summary>
    public override string DisplayName => "Yield curve";

    /// <summary>
    /// A description of what the analysis does.
    /// </summary>
    public override string Description => "Performs yield curve analysis.";

    /// <summary>
    /// The types of input data that the analysis can accept.
    /// </summary>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Multivariate;

    /// <summary>
    /// The type of output data that the analysis generates.
    /// </summary>
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.YieldCurve;

    /// <summary>
    /// Data produced by the analysis can be passed transitively through the pipeline to subsequent analyses.
    /// </summary>
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
}
