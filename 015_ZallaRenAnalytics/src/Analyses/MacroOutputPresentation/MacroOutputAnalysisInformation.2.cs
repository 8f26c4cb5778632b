/*
 * Describes the hidden macro output analysis: its internal name, its display name and description,
 * time series as input and a time-series proxy as output.
 */
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses.MacroOutputPresentation
{
    /// <summary>
    /// Contains information about the <see cref="MacroOutputAnalysis"/>.
    /// </summary>
    public sealed class MacroOutputAnalysisInformation : AnalysisInformationBase
    {
        /// <inheritdoc />
        public override string AnalysisName
        {
            get { return @"MacroOutputAnalysis"; }
        }

        /// <inheritdoc />
        public override AnalysisGroupKind AnalysisGroup
        {
            get { return AnalysisGroupKind.Undefined; }
        }

        /// <inheritdoc />
        public override string DisplayName
        {
            get { return "Calculation output"; }
        }

        /// <inheritdoc />
        public override string Description
        {
            get { return "Displays the result of a calculation"; }
        }

        /// <inheritdoc />
        public override bool HideFromUserSelection
        {
            // Users cannot pick this analysis from the selection.
            get { return true; }
        }

        /// <inheritdoc />
        public override AnalysisDataCapabilities InputCapabilities
        {
            get { return AnalysisDataCapabilities.TimeSeries; }
        }

        /// <inheritdoc />
        public override AnalysisDataCapabilities OutputCapabilities
        {
            get { return AnalysisDataCapabilities.TimeSeriesProxy; }
        }

        /// <inheritdoc />
        public override AnalysisDataCapabilities TransitiveCapabilities
        {
            // Zero sets no transitive capability flags, so neither series kind is listed here.
            get { return 0; }
        }
    }
}
