/*
 * Supplies the framework's description of the vector autoregression analysis: its identifier, time
 * series grouping, display name and description, and its data capabilities. Each property returns
 * a constant, so every instance describes the same analysis. It accepts series as input. Unlike
 * the unit root test, it can output both series and partial reports. It declares no transitive
 * capabilities.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.Numerical;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.VectorAutoregression
{
    public sealed class VectorAutoregressionAnalysisInformation : AnalysisInformationBase
    {

        public override string AnalysisName
        {
            get
            {
                return "VectorAutoregression";
            }
        }

        public override AnalysisGroupKind AnalysisGroup
        {
            get
            {
                return AnalysisGroupKind.TimeSeries;
            }
        }

        public override string DisplayName
        {
            get
            {
                return "Vector autoregression";
            }
        }

        public override string Description
        {
            get
            {
                return "The vector autoregression analysis estimates a linear dynamic system containing a number of equations.";
            }
        }

        public override AnalysisDataCapabilities InputCapabilities
        {
            get
            {
                return AnalysisDataCapabilities.Series;
            }
        }

        public override AnalysisDataCapabilities OutputCapabilities
        {
            get
            {
                // The two flags are combined with a bitwise OR, so both series output and partial
                // reporting are declared at once.
                return AnalysisDataCapabilities.Series | AnalysisDataCapabilities.PartialReporting;
            }
        }

        public override AnalysisDataCapabilities TransitiveCapabilities
        {
            get
            {
                return AnalysisDataCapabilities.None;
            }
        }
    }
}
