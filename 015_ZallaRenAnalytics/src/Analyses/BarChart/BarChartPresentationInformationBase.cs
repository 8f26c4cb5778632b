using System.Collections.Generic;

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.Common.Translations;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    /// <summary>
    /// This is the base class for all the bar chart presentation informations.
    /// </summary>
    public abstract class BarChartPresentationInformationBase : AnalysisInformationBase
    {
        /// <summary>
        /// The column types supported by this presentation information type.
        /// </summary>
        public abstract IEnumerable<ColumnInformation> ColumnTypes { get; }

        /// <inheritdoc />
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;

        /// <inheritdoc />
        public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
            // The base setup runs first. The data language is then stored with the properties, so
            // the presentation keeps the language it was set up with.
            base.SetupAnalysisProperties(operation, properties, language);

            properties.StoreProperty("DataLanguage", language);
        }
    }
}
