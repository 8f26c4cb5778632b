/*
 * Plain settings holder with no logic: two flags, the pane property tree and two read-only
 * string-to-string maps, all freely settable.
 */
using System.Collections.Generic;

namespace ZallaRen.Analytics.Analyses.TimeChart
{
    public class ChartPresentationSettings
    {
        public bool IsCalculated { get; set; }
        public bool SaveAllProperties { get; set; }
        public TimeChartProperties<PaneProperties> Properties { get; set; }
        public IReadOnlyDictionary<string, string> AliasToIdMap { get; set; }
        public IReadOnlyDictionary<string, string> IdToAliasMap { get; set; }
    }
}
