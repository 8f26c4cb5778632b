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
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

		/// <inheritdoc />
		public override string DisplayName => "Unit root test";

		/// <inheritdoc />
		public override string Description => "Perform unit root tests";

		/// <inheritdoc />
		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

		/// <inheritdoc />
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.Report;

		/// <inheritdoc />
		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
	}
}
