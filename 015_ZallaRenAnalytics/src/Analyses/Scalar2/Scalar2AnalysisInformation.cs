/*
 * Describes the Scalar2 analysis through fixed metadata (name, statistical group, display text and
 * data capabilities) and sets one default property when the analysis is added.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.Scalar2
{
    public class Scalar2AnalysisInformation: AnalysisInformationBase
    {
        public override string AnalysisName { get { return "Scalar2"; } }

        public override AnalysisGroupKind AnalysisGroup { get { return AnalysisGroupKind.Statistical; } }

        public override string DisplayName { get { return "Cross sampling"; } }
        public override string Description { get { return "Combines multiple input series using one or more calculations and produces one output series for each. This analysis is very similar to Scalar, but has support for lists of series."; } }

        /// <summary>
        /// Time series are the only declared input kind, while output and transitive capabilities
        /// are both None; each value is a constant.
        /// </summary>
        public override AnalysisDataCapabilities InputCapabilities { get { return AnalysisDataCapabilities.TimeSeries; } }
        public override AnalysisDataCapabilities OutputCapabilities { get { return AnalysisDataCapabilities.None; } }
        public override AnalysisDataCapabilities TransitiveCapabilities { get { return AnalysisDataCapabilities.None; } }

        public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
            // The operation and language arguments are not read, so every setup stores the same
            // default: ShowStrict set to false.
            properties.StoreProperty("ShowStrict", false);
        }
    }
}
