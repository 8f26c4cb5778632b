using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.SeriesTable;

/// <summary>
/// Describes the time-table analysis, which takes time series as input and emits metadata and
/// response options; it passes no input capabilities through.
/// </summary>
public sealed class TimeSeriesTablePresentationInformation : AnalysisInformationBase
{
	#region Overrides of AnalysisInformationBase

	/// <summary>
	///     <c>Table</c> is the name of this analytic.
	/// </summary>
	public override string AnalysisName => "Table";

	/// <summary>
	///     Gets the kind of group this analysis belongs to.
	/// </summary>
	public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;

	/// <summary>
	///     It return IO capabilities
	/// </summary>
	public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

	/// <summary>
	///     It return output capabilities
	/// </summary>
	public override AnalysisDataCapabilities OutputCapabilities
		=> AnalysisDataCapabilities.Table | AnalysisDataCapabilities.Presentation;

	/// <summary>
	///     Returns transitive capabilities.
	/// </summary>
	public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;

	/// <summary>
	///     Gets the display name for this analysis.
	/// </summary>
	public override string DisplayName => "Time table";

	/// <summary>
	///     Gets the description for this analysis.
	/// </summary>
	public override string Description => "Presents time series in a table";

	#endregion
}
