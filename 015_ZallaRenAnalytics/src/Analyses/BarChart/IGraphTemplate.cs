/*
 * Read-only line and border style for a graph, with a parallel Forecast-prefixed set.
 */
using System.Windows.Media;

namespace ZallaRen.Analytics.Analyses.BarChart
{
    public interface IGraphTemplate
    {
        Color Color { get; }
        Color BorderColor { get; }
        double LineWidth { get; }
        double BorderWidth { get; }
        LineDashStyle LineDashStyle { get; }

        Color ForecastColor { get; }
        Color ForecastBorderColor { get; }
        double ForecastLineWidth { get; }
        double ForecastBorderWidth { get; }
        LineDashStyle ForecastLineDashStyle { get; }

        /// <summary>
        /// Unlike the line and border members, the marker style, color and size can be set through
        /// the interface, both the normal and the Forecast-prefixed ones.
        /// </summary>
        MarkerStyle MarkerStyle { get; set; }
        Color MarkerColor { get; set; }
        double MarkerSize { get; set; }

        MarkerStyle ForecastMarkerStyle { get; set; }
        Color ForecastMarkerColor { get; set; }
        double ForecastMarkerSize { get; set; }
    }
}
