/*
 * Holds a pie chart's presentation state: a calculated flag, its properties and list calculation
 * results keyed by string, all unset at first.
 */
using ZallaRen.Analytics.Analyses;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    public class PieChartPresentationSettings
    {
        public bool IsCalculated { get; set; } = false;
        public PieChartProperties Properties { get; set; } = null;
        public Dictionary<string, ListChannelCalculationResult> Lists { get; internal set; } = null;
    }
}
