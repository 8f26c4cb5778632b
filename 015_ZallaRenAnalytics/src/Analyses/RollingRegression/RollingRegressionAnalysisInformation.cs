/*
 * Describes the rolling regression analysis to the framework with its fixed name, its statistical
 * group, its display texts and its capability flags.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.RollingRegression
{
    public sealed class RollingRegressionAnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        /// AnalysisName is a fixed identifier, kept separate from the DisplayName text below.
        /// </summary>
        public override string AnalysisName
        {
            get
            {
                return "RollingRegression";
            }
        }

        public override AnalysisGroupKind AnalysisGroup
        {
            get
            {
                return AnalysisGroupKind.Statistical;
            }
        }

        public override string DisplayName
        {
            get
            {
                return "Rolling regression";
            }
        }

        public override string Description
        {
            get
            {
                return "Calculate rolling regression analysis.";
            }
        }

        public override AnalysisDataCapabilities InputCapabilities
        {
            get
            {
                return AnalysisDataCapabilities.OrdinalSeries;
            }
        }

        public override AnalysisDataCapabilities OutputCapabilities
        {
            get
            {
                return AnalysisDataCapabilities.OrdinalSeries;
            }
        }

        /// <summary>
        /// Input and output both declare ordinal series, and no capability is passed on
        /// transitively.
        /// </summary>
        public override AnalysisDataCapabilities TransitiveCapabilities
        {
            get
            {
                return AnalysisDataCapabilities.None;
            }
        }
    }
}
