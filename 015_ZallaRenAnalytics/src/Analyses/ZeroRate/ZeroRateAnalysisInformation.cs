#region

using ZallaRen.AnalyticsProperties;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate
{
    /// <summary>
    ///     Describes the <see cref="ZeroRateAnalysis" /> calculation flow. <see cref="AnalysisInformationBase">Learn more...</see>
    /// </summary>
    public sealed class ZeroRateAnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        ///     The name of the analysis, without spaces.
        /// </summary>
        public override string AnalysisName => nameof(ZeroRate);

        /// <summary>
        ///     The analysis group to retrieve.
        /// </summary>
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.FixedIncome;

        /// <summary>
        ///     The nicely formatted, human readable name of the analysis
        /// </summary>
        public override string DisplayName => "Zero coupon rate";

        /// <summary>
        ///     A description of what the analysis does.
        /// </summary>
        public override string Description => "Performs zero coupon rate analysis.";

        /// <summary>
        ///     The kind of input data accepted (or used) by the analysis
        /// </summary>
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        ///     The kind of output data produced by the analysis
        /// </summary>
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.TimeSeries;

        /// <summary>
        ///     The transitive capabilities for the analysis. Transitive data is input data passed through analyses. It do not
        ///     require any ETL code to produce and are available as calculation arguments.
        /// </summary>
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
