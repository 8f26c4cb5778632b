using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.YieldCurve;
using ZallaRen.Common;

namespace ZallaRen.Analytics.Analyses.YieldCurve
{
	/// <summary> Yield curve analysis infrmation</summary>
	public sealed class YieldCurveAnalysisInformation : AnalysisInformationBase
	{
		/// <inheritdoc/>
		public override string AnalysisName => "YieldCurve";

		/// <inheritdoc/>
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.FixedIncome;

		/// <inheritdoc/>
		public override string DisplayName => "Yield curve";

		/// <inheritdoc/>
		public override string Description => "Performs yield curve analysis.";

		/// <inheritdoc />
		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

		/// <inheritdoc />
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Chart;

		/// <inheritdoc />
		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
	}
}
