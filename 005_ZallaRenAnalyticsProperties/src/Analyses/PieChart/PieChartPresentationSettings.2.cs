/*
 * Wraps the PieChartProperties instance passed at construction and exposes it read-only as
 * internal settings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.PieChart
{
    public class PieChartPresentationSettings : IInternalSettings
    {
        public PieChartPresentationSettings(PieChartProperties properties)
        {
            this.Properties = properties;
        }

        public PieChartProperties Properties { get; }
    }
}
