/*
 * Describes the rolling principal component analysis to the framework: its fixed name, its
 * statistical group, its display texts, and capability flags showing that it takes and produces
 * ordinal series.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.RollingPrincipalComponent
{
    public sealed class RollingPrincipalComponentAnalysisInformation : AnalysisInformationBase
    {
        public override string AnalysisName
        {
            get
            {
                return "RollingPrincipalComponent";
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
                return "Rolling principal components";
            }
        }

        public override string Description
        {
            get
            {
                // The wording matches DoCalculate, where each output value is placed at the end of
                // its window.
                return "Calculates the rolling principal components as the last value of each component in a window";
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
        /// No capability passes through transitively, unlike the ordinal input and output
        /// capabilities declared above.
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
