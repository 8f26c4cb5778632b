using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.MacroOutputPresentation;

/// <summary>
/// Defines the analysis information for <see cref="MacroOutputAnalysis"/>.
/// </summary>
public sealed class MacroOutputAnalysisInformation : AnalysisInformationBase
{
    public override string AnalysisName => "MacroOutputAnalysis";

    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;

    public override string DisplayName => "Calculation output";

    public override string Description => "Displays the result of a calculation";

    /// <summary>
    /// Users are not usually allowed to create calculation output analyses.
    /// </summary>
    /// <remarks>
    /// This information is only returned for internal use.
    /// </remarks>
    public override bool HideFromUserSelection => true;

    /// <summary>
    /// Accepts time series only.
    /// </summary>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

    /// <summary>
    /// The output is only returned (the macro provider finds it by SeriesResult) and not usable afterwards.
    /// </summary>
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.SeriesResult;

    /// <summary>
    /// Nothing passes through, because this analysis runs last and its output is only returned.
    /// </summary>
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
}
