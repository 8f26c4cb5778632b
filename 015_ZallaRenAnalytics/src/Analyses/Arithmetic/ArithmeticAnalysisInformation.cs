using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

using ZallaRen.Common;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.Arithmetic
{
    /// <summary>
    /// This is the analysis information of the Arithmetic analysis.
    /// </summary>
    public class ArithmeticAnalysisInformation : AnalysisInformationBase
    {
        /// <inheritdoc />
        public override string AnalysisName => "Arithmetic";

        /// <inheritdoc />
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Calculus;

        /// <inheritdoc />
        public override string DisplayName => "Arithmetic";

        /// <inheritdoc />
        public override string Description => "Arithmetic operation on time series";

        /// <inheritdoc />
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;

        /// <inheritdoc />
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.None;

        /// <inheritdoc />
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries;
    }
}
