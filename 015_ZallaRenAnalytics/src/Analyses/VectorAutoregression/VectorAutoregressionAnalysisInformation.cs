using ZallaRen.AnalyticsProperties;

using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
	/// <summary>Vector autoregression analysis information</summary>
	public sealed class VectorAutoregressionAnalysisInformation : AnalysisInformationBase
	{
		/// <inheritdoc />
		public override string AnalysisName => "VectorAutoregression";

		/// <inheritdoc />
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

		/// <inheritdoc />
		public override string DisplayName => "Vector autoregression";

		/// <inheritdoc />
		public override string Description => "The vector autoregression analysis estimates a linear dynamic system containing a number of equations.";

		/// <inheritdoc />
		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

		/// <inheritdoc />
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.Report;

		/// <inheritdoc />
		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
	}
}
