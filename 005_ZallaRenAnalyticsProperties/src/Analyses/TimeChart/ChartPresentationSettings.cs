/*
 * Groups a time chart analysis's name, calculation state, chart properties and two-way alias and
 * id lookups into one settings object.
 */
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart;

public class ChartPresentationSettings : IInternalSettings
{
    /// <summary>
    /// Because this member is required, every object initializer must set it, which overrides this
    /// default.
    /// </summary>
    public required string AnalysisName { get; set; } = "TimeChart";
     
    public bool IsCalculated { get; set; }

    public TimeChartProperties Properties { get; set; }
     
    public IReadOnlyDictionary<string, string> AliasToIdMap { get; set; }
     
    public IReadOnlyDictionary<string, string> IdToAliasMap { get; set; }
}
