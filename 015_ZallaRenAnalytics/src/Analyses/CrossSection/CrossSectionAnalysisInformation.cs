/*
 * Describes the cross section analysis to the analytics framework by overriding the base metadata:
 * its name, group, display text and description, plus its data capabilities. It takes time series
 * as input, declares no output capabilities, and passes its input capabilities through as
 * transitive ones.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.CrossSection;

namespace ZallaRen.Analytics.Analyses.CrossSection
{
	/// <summary>
	/// TransitiveCapabilities returns InputCapabilities, so changing the input capabilities also
	/// changes what passes through.
	/// </summary>
	public class CrossSectionAnalysisInformation : AnalysisInformationBase
	{
		/// <inheritdoc />
		public override string AnalysisName => "CrossSection";
		/// <inheritdoc />
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.SeriesOperations;
		/// <inheritdoc />
		public override string DisplayName => "Cross section";
		/// <inheritdoc />
		public override string Description => "Calculates cross sectional output series from a set of input series.";
		/// <inheritdoc />
		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
		/// <inheritdoc />
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;
		/// <inheritdoc />
		public override AnalysisDataCapabilities TransitiveCapabilities => InputCapabilities;
	}
}
