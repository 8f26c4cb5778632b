/*
 * Bundles what a time chart needs for presentation: calculation and save flags, pane properties,
 * two-way alias and id lookups, and list results by key.
 */
using ZallaRen.Analytics.Analyses;
using System.Collections.Generic;

namespace ZallaRen.WpfClient.Analyses.TimeChart
{
    public class ChartPresentationSettings
    {
        public bool IsCalculated { get; set; }
        public bool SaveAllProperties { get; set; }
        public TimeChartProperties<PaneProperties> Properties { get; set; }
        public IReadOnlyDictionary<string, string> AliasToIdMap { get; set; }
        public IReadOnlyDictionary<string, string> IdToAliasMap { get; set; }
        /// <summary>
        /// The setter is internal, so only this assembly can replace the dictionary.
        /// </summary>
        public Dictionary<string, ListChannelCalculationResult> Lists { get; internal set; }
    }
}
