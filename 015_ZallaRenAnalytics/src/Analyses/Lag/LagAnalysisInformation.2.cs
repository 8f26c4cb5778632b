/*
 * Describes the Lag analysis to the framework: its name, its display name, its time-transformation
 * group, a short description and its data capabilities.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.Lag
{
    /// <summary>
    /// Contains information about the <see cref="LagAnalysis"/>.
    /// </summary>
    public sealed class LagAnalysisInformation : AnalysisInformationBase
    {
        /// <inheritdoc />
        public override string AnalysisName
        {
            get { return @"Lag"; }
        }

        /// <inheritdoc />
        public override AnalysisGroupKind AnalysisGroup
        {
            get { return AnalysisGroupKind.TimeTransformation; }
        }

        /// <inheritdoc />
        public override string DisplayName
        {
            get { return @"Lag"; }
        }

        /// <inheritdoc />
        public override string Description
        {
            get { return "Lag or lead time series"; }
        }

        /// <inheritdoc />
        public override AnalysisDataCapabilities InputCapabilities
        {
            // Accepts both time series and ordinal series, the two kinds for which LagAnalysis
            // builds separate calendars.
            get { return AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries; }
        }

        /// <inheritdoc />
        public override AnalysisDataCapabilities OutputCapabilities
        {
            // No output capabilities are declared; both series kinds are listed as transitive
            // below instead.
            get { return AnalysisDataCapabilities.None; }
        }

        /// <inheritdoc />
        public override AnalysisDataCapabilities TransitiveCapabilities
        {
            get { return AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries; }
        }
    }
}
