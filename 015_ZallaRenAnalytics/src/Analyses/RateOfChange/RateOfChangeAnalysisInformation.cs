/*
 * Describes the rate-of-change analysis to the analytics framework: its fixed identifier, group,
 * display name and description, and which data capabilities it accepts, produces and passes
 * through. It accepts time or ordinal series, declares no output capabilities of its own, and
 * reports both series kinds as transitive.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.RateOfChange
{
    public sealed class RateOfChangeAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName
        {
            get { return "RateOfChange"; }
        }

        public override AnalysisGroupKind AnalysisGroup
        {
            get { return AnalysisGroupKind.Transformations; }
        }

        public override string DisplayName
        {
            get { return "Rate of change"; }
        }

        public override string Description
        {
            get { return "Calculates the rate of change"; }
        }

        public override AnalysisDataCapabilities InputCapabilities
        {
            get 
            { 
                return AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
            }
        }

        public override AnalysisDataCapabilities OutputCapabilities
        {
            get { return AnalysisDataCapabilities.None; }
        }

        /// <summary>
        /// These are the same two flags as InputCapabilities, while OutputCapabilities stays None.
        /// </summary>
        public override AnalysisDataCapabilities TransitiveCapabilities
        {
            get { return AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries; }
        }
    }
}
