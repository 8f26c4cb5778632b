/*
 * Holds a bar chart's calculated state: a calculated flag, its chart properties, and list channel
 * results keyed by string.
 */
using System.Collections.Generic;
using ZallaRen.Analytics.Analyses;

namespace ZallaRen.WpfClient.Analyses.BarChart;

public class BarChartPresentationSettings
{
  public bool IsCalculated { get; set; }
  public BarChartProperties Properties { get; set; }
  public Dictionary<string, ListChannelCalculationResult> Lists { get; internal set; }
}
