/*
 * Shared base for chart presentations. Each subclass supplies its drawing defaults (group type,
 * line width, marker size), the attribute names under which graph hints are stored, and the graph
 * groups it allows. This class fixes the analysis group and the export options common to all
 * charts. Setting up a chart analysis also records the data language among the analysis
 * properties.
 */
using System.Collections.Generic;
using ZallaRen.Common.Translations;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
    public abstract class ChartPresentationInformationBase : AnalysisInformationBase
    {
        public override AnalysisGroupKind AnalysisGroup => AnalysisGroupKind.Presentations;
        public abstract GraphGroupType GraphGroupType { get; }
        public abstract double LineWidth { get; }
        public abstract double MarkerSize { get; }
        public abstract bool CanPositionRelativeCanvas { get; }
        public abstract string GraphHintTypeAttributeName { get; }
        public abstract string GraphHintGroupAttributeName { get; }
        public abstract string GraphHintSortOrderAttributeName { get; }
        public abstract IEnumerable<GraphGroupInformation> GraphGroupTypes { get; }
        public abstract bool SupportsAxisValueLabels { get; }
        /// <summary>
        /// This is the only member here with an overridable default; the scatter presentations set
        /// it to false.
        /// </summary>
        public virtual bool HasHorizontalCalendarAxis => true;
        public abstract string HelpTopic { get; }

        /// <summary>
        /// None of the subclasses here override these three export flags, so every chart
        /// presentation reports them as on.
        /// </summary>
        public override bool SupportsExportWithSvgAnimation => true;
        public override bool SupportsExportWithSvgShowDataPointValuesOnHover => true;
        public override bool SupportsExportWithAnimation => true;

        public override void SetupAnalysisProperties(AnalysisAddOperation operation, AnalysisProperties properties, Language language)
        {
            // Stored before the base setup runs, so the language is already in the property set
            // when that logic executes.
            properties.StoreProperty("DataLanguage", language);
            base.SetupAnalysisProperties(operation, properties, language);
        }
    }
}
