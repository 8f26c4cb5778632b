using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.Analyses.Formula
{
    /// <summary>
    /// Channel information for a single Formula calculation.
    /// </summary>
    public abstract class FormulaChannel
    {
        /// <summary>
        /// The channel properties are fixed at construction; description, error and list flag are
        /// filled in later.
        /// </summary>
        protected FormulaChannel(AnalysisChannelProperties analysisProperties)
        {
            AnalysisChannelProperties = analysisProperties;
        }

        public AnalysisChannelProperties AnalysisChannelProperties { get; }

        /// <summary>
        /// Expression description.
        /// </summary>
        /// <value>
        /// Expression the description.
        /// </value>
        public string? Description { get; set; }

        /// <summary>
        /// Expression error message, if there is no description.
        /// </summary>
        /// <value>
        /// Expression the error message.
        /// </value>
        public string? ErrorMessage { get; set; }

        /// <summary>
        /// True if formula results in a list.
        /// </summary>
        public bool IsList { get; set; }
    }
}
