/*
 * Holds a bar-chart glyph group for the view and registers one handler per type for applying
 * document variables. The constructor swaps in a channel collection tied to the given graph; the
 * handler forwards variable application to the shared utilities.
 */
using System.Collections.Generic;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// A collection of <see cref="GlyphViewProperties"/> items that represent a group of glyphs that represent the pattern in a series.
    /// </summary>
    public class GlyphsViewProperties : ZallaRen.AnalyticsProperties.Analyses.BarChart.GlyphsProperties
    {
        /// <summary>
        /// The parent graph is handed to the collection so glyphs added to Channels are linked to
        /// that graph.
        /// </summary>
        public GlyphsViewProperties(AnalyticsProperties.Analyses.BarChart.GraphProperties parent)
        {
            Channels = new Common.Collections.ParentChildObservableCollection<
                AnalyticsProperties.Analyses.BarChart.GraphProperties,
                GlyphViewProperties,
                AnalyticsProperties.Analyses.BarChart.GlyphProperties>(parent);
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, so registration precedes
        /// any variable application.
        /// </summary>
        static GlyphsViewProperties()
        {
            Framework.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<GlyphsViewProperties>(
                ApplyVariablesGenerated);
        }

        /// <summary>
        /// Passes store, variables and converter through unchanged, keyed by the Framework
        /// GlyphsProperties type.
        /// </summary>
        private static void ApplyVariablesGenerated(Framework.AnalyticsProperties.ManuscriptPropertiesBase __store,
            IReadOnlyDictionary<string, Framework.AnalyticsProperties.Analyses.DocumentVariable> __variables,
            Common.IConverter __converter) =>
            Framework.AnalyticsProperties.ManuscriptUtilities.ApplyVariables(
                typeof(Framework.AnalyticsProperties.Analyses.BarChart.GlyphsProperties),
                __store, __variables, __converter);
    }
}
