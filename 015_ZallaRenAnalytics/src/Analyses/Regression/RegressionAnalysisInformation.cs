/*
 * Describes the regression analysis to the analysis framework: its name, its statistical group,
 * its description, and which data kinds it accepts and produces. It accepts only time series, and
 * its output combines time series and report.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Regression
{
    public class RegressionAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName => "Regression";

        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Statistical;

        public override string DisplayName => "Regression";

        public override string Description => "Calculate linear regression analysis.";

        public override AnalysisDataCapabilities InputCapabilities => 
            AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        /// The flags combine by bitwise OR, so the result holds TimeSeries and Report.
        /// </summary>
        public override AnalysisDataCapabilities OutputCapabilities => 
            AnalysisDataCapabilities.TimeSeries
                | AnalysisDataCapabilities.Report 
                | AnalysisDataCapabilities.TimeSeries;

        public override AnalysisDataCapabilities TransitiveCapabilities =>
            AnalysisDataCapabilities.None;
    }
}
