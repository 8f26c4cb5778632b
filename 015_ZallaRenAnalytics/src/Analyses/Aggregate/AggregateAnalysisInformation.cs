using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Aggregate;

/// <summary>
/// Information about a aggregate analysis.
/// </summary>
public sealed class AggregateAnalysisInformation : AnalysisInformationBase
{
    /// <inheritdoc/>
    public override string AnalysisName => "Aggregate";

    /// <inheritdoc/>
    public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;

    /// <inheritdoc/>
    public override string DisplayName => "Aggregate";

    /// <inheritdoc/>
    public override string Description => "Aggregates time series";

    /// <inheritdoc/>
    public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

    /// <inheritdoc/>
    public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;

    /// <inheritdoc/>
    public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
}
