using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.UnitRootTest;

using ZallaRen.Common.Extensions;

namespace ZallaRen.Analytics.Analyses.UnitRootTest
{
	/// <summary>Unit root test analysis information</summary>
	public sealed class UnitRootTestAnalysisInformation : AnalysisInformationBase
	{
		/// <inheritdoc />
		public override string AnalysisName => "UnitRootTest";

		/// <inheritdoc />
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Econometrics;

		/// <inheritdoc />
		public override string DisplayName => "Unit root test";

		/// <inheritdoc />
		public override string Description => "Perform unit root tests";

		/// <inheritdoc />
		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.Scalar;

		/// <inheritdoc />
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.ReportTable;

		/// <inheritdoc />
		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
	}
}
