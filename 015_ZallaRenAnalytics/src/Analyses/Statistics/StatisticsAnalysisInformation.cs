/*
 * Registers a statistics analysis that is hidden from user selection. It accepts time series and
 * ordinal series, declares no output capabilities, and passes its input capabilities through
 * unchanged as transitive ones.
 */
using ZallaRen.Analytics.Analyses.Models;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Statistics;

namespace ZallaRen.Analytics.Analyses.Statistics
{
	public class StatisticsAnalysisInformation : AnalysisInformationBase
	{
		/// <summary>
		/// One flag set backs both InputCapabilities and TransitiveCapabilities, so editing it
		/// changes both.
		/// </summary>
		private const AnalysisDataCapabilities DEFAULT_INPUT_CAPABILITIES = AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

		#region Implementation of IAnalysisInformation

		public override string AnalysisName => "Statistics";
		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

		public override string DisplayName => "Statistics (old)";

		public override string Description => "Old analysis for calculating various statistics. Use the new Statistics or Detrend analysis for new documents.";

		public override bool HideFromUserSelection => true;

		public override AnalysisDataCapabilities InputCapabilities => DEFAULT_INPUT_CAPABILITIES;
		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;
		public override AnalysisDataCapabilities TransitiveCapabilities => DEFAULT_INPUT_CAPABILITIES;

		#endregion
	}
}
