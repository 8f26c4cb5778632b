/*
 * Supplies fixed metadata for the series-list analysis by overriding AnalysisInformationBase: its
 * internal and display names, group, description, a flag that hides it from user selection, and
 * the data capabilities it takes in, emits and passes through.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public sealed class SeriesListAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "SeriesList";

        public override string DisplayName => "Series list";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.SeriesOperations;

        public override string Description => "The source of series";

        /// <summary>
        /// True here, so this analysis is flagged as not offered for direct user selection.
        /// </summary>
        public override bool HideFromUserSelection => true;

        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.None;

        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
