/*
 * Describes the X-13 seasonal adjustment analysis to the host: a transformation that accepts time
 * series input and produces time series plus a report, with a fixed display name and description.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    public class SeasonalAdjustmentX13AnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        /// The name comes from nameof, so it is the literal identifier text and follows any rename
        /// of that symbol.
        /// </summary>
        public override string AnalysisName => nameof(SeasonalAdjustmentX13);
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformations;
        public override string DisplayName => "Seasonal adjustment Census X-13";
        public override string Description => "Seasonal adjusts time series using the US Census Bureau X-13 program";
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.Report;
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
