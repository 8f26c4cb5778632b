/*
 * Pairs a bar chart's properties with an IsCalculated flag, both freely settable.
 */
using System.Runtime.CompilerServices;

namespace ZallaRen.AnalyticsProperties.Analyses.BarChart
{
    public class BarChartPresentationSettings : IInternalSettings
    {
        public BarChartProperties Properties { get; set; }

        public bool IsCalculated { get; set; }
    }
}
