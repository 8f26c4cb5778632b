using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.SeriesTable;

/// <summary>
/// Describes the category-table analysis, which takes ordinal series as input and emits metadata
/// and response options; it passes no input capabilities through.
/// </summary>
public sealed class OrdinalSeriesTablePresentationInformation : AnalysisInformationBase
{
	#region Overrides of AnalysisInformationBase

	/// <summary>
	///     <c>OrdinalTable</c> is the name of this analytic.
	/// </summary>
	public override string AnalysisName => "OrdinalTable";

	/// <summary>
	///     Gets the kind of group this analysis belongs to.
	/// </summary>
	public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;

	/// <summary>
	///     It return IO capabilities
	/// </summary>
	public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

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
	public override string DisplayName => "Category table";

	/// <summary>
	///     Gets the description for this analysis.
	/// </summary>
	public override string Description => "Presents ordinal series in a table";

	#endregion
}
