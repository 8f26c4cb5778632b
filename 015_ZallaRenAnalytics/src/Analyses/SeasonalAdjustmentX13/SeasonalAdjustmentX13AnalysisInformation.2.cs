using System.Threading.Tasks.Dataflow;
using System.Xml.Linq;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeasonalAdjustmentX13;

namespace ZallaRen.Analytics.Analyses.SeasonalAdjustmentX13
{
    /// <summary>
    /// Information about the SeasonalAdjustmentX13 analysis.
    /// </summary>
    public class SeasonalAdjustmentX13AnalysisInformation : AnalysisInformationBase
    {
        /// <summary>
        /// Gets the name of the analysis for reference only. (This is used for URIs
        /// and should not be allow spaces or upper-case letters.)
        /// </summary>
        /// <value>The name of the analysis.</value>
        public override string AnalysisName => "SeasonalAdjustmentX13";

        /// <summary>
        /// Gets the group that this analysis is part of.
        /// </summary>
        /// <value>The group.</value>
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Transformation;

        /// <summary>
        /// Gets the display name, which is displayed in the UI.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName => "Seasonal adjustment Census X-13";

        /// <summary>
        /// Gets the description, which is displayed in the UI.
        /// </summary>
        /// <value>The description.</value>
        public override string Description => "Seasonal adjusts time series using the US Census Bureau X-13 program";

        /// <summary>
        /// Gets the input capabilities.
        /// </summary>
        /// <value>The input capabilities.</value>
        public override AnalysisDataCapabilities InputCapabilities => AnalysisDataCapabilities.MetaAttributes;

        /// <summary>
        /// Gets the output capabilities.
        /// </summary>
        /// <value>The output capabilities.</value>
        public override AnalysisDataCapabilities OutputCapabilities => AnalysisDataCapabilities.ProviderUris | AnalysisDataCapabilities.MetaAttributes;

        /// <summary>Gets the transitive capabilities.</summary>
        public override AnalysisDataCapabilities TransitiveCapabilities => AnalysisDataCapabilities.None;
    }
}
