/*
 * Holds the state of one series-list analysis: a title, calculation properties, entity references
 * overall and per channel id, embedded series, input frequency bounds, built-in and parsed
 * functions, a processor, per-key caches of parse-tree results, and document variables.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;
using ZallaRen.DataSeries.FormulaLanguage;
using Antlr4.Runtime.Tree;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
    public class SeriesListInternalData
    {
        public string CommonTitle { get; set; }

        /// <summary>
        /// Get-only and created with the object, so callers change these properties in place rather
        /// than replace them.
        /// </summary>
        public SeriesListProperties CalculationProperties { get; } = new SeriesListProperties();

        public IReadOnlyCollection<EntityReference> EntityReferences { get; internal set; }

        public Dictionary<string, IReadOnlyCollection<EntityReference>> ChannelIdToEntityReferences { get; internal set; }

        public Dictionary<ItemIdentifier, SeriesListEmbeddedSeriesChannelProperties> EmbeddedSeries { get; internal set; }

        /// <summary>
        /// Nullable, so no value means no input frequency has been set.
        /// </summary>
        public SeriesCalendarFrequency? HighestFrequencyInInput { get; internal set; }

        public SeriesCalendarFrequency? LowestFrequencyInInput { get; internal set; }

        public IReadOnlyCollection<BuiltInFormulaFunction> BuiltInFunctions { get; internal set; }

        public IReadOnlyCollection<ParsedFunction> Functions { get; internal set; }

        public ISeriesListProcessor Processor { get; set; }

        /// <summary>
        /// Starts as an empty map, unlike the other collections, which stay null until assigned;
        /// each string key maps parse-tree nodes to stored values.
        /// </summary>
        public Dictionary<string, Dictionary<IParseTree, object>> ListIntermediate { get; internal set; } = new Dictionary<string, Dictionary<IParseTree, object>>();

        public Dictionary<string, FormulaDocumentVariable> DocumentVariables { get; internal set; }
    }
}
