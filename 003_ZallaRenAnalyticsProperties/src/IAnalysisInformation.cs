using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties
{
    /// <summary>
    /// Implemented by the actual analysis class, this provides connected infrastructure with necessary information about how
    /// the analysis can be connected to other analysis, if it retrieves source data, is a presentation element, et c.
    /// </summary>
    public interface IAnalysisInformation
    {
        /// <summary>
        /// Gets the name of the analysis (e.g. StackedBarChart).
        /// </summary>
        string AnalysisName { get; }
        /// <summary>
        /// Gets the group that the analysis belongs to.
        /// </summary>
        AnalysisGroupKind AnalysisGroup { get; }
        /// <summary>
        /// Gets the display name of the analysis (e.g. Stacked bar chart).
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// Gets the description of the analysis.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets whether the analysis should be left out of the lists the user can pick from.
        /// </summary>
        bool HideFromUserSelection { get; }
        /// <summary>
        /// Gets whether this analysis provides the correct metadata values to export with Data Point Values shown on graph load
        /// with the required Svg filter for client side html generation.
        /// </summary>
        bool SupportsExportWithSvgShowDataPointValuesOnHover { get; }
        /// <summary>
        /// Gets whether this analysis provides the correct metadata values to export with animation as svg.
        /// </summary>
        bool SupportsExportWithSvgAnimation { get; }
        /// <summary>
        /// Gets whether the analysis supports export with animation. The separate SVG animation
        /// flag covers the SVG-specific case.
        /// </summary>
        bool SupportsExportWithAnimation { get; }
        /// <summary>
        /// Gets input data provided by this analysis.
        /// </summary>
        AnalysisDataCapabilities InputCapabilities { get; }
        /// <summary>
        /// Gets output data available from this analysis.
        /// </summary>
        AnalysisDataCapabilities OutputCapabilities { get; }
        /// <summary>
        /// Gets combined capabilities from incoming source analysis.
        /// </summary>
        AnalysisDataCapabilities TransitiveCapabilities { get; }

        /// <summary>
        /// Configures initial analysis properties.
        /// </summary>
        /// <param name="operation">Requested insertion operation.</param>
        /// <param name="properties">Analysis properties instance.</param>
        /// <param name="language">Language.</param>
        void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language);
    }
}
