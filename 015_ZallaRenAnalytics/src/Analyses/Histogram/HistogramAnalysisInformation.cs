/*
 * Describes the histogram analysis to the host: its name, its place in the statistical group, that
 * it reads time or ordinal series, that it writes an ordinal series, and that it has no transitive
 * capabilities. When the analysis is added, SetupAnalysisProperties turns on the "OutputLists"
 * property.
 */
#region Using Directives


using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Translations;

#endregion

namespace ZallaRen.Analytics.Analyses.Histogram
{
	public sealed class HistogramAnalysisInformation : AnalysisInformationBase
	{
		public override string AnalysisName => "Histogram";

		public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

		public override string DisplayName => "Histogram";

		public override string Description => "Performs a histogram of the series";

		public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

		public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.OrdinalSeries;

		public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;

        /// <summary>
        /// Ignores the operation and the language, and on every call stores the same true value
        /// under "OutputLists".
        /// </summary>
        public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
            properties.StoreProperty("OutputLists", true);
        }
	}
}
