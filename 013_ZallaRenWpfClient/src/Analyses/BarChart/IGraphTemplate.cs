/*
 * Read-only styling a graph draws with, in two matching sets: one for regular values and one
 * prefixed Forecast. Each set has a color, two gradient colors, a border color, a line width, a
 * border width and a dash style. Marker style, color and size also come in regular and forecast
 * pairs, but these are settable.
 */
using System.Windows.Media;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public interface IGraphTemplate
    {
        Color Color { get; }
        GradientColor GradientColor { get; }
        GradientColor GradientColorTwo { get; }
        Color BorderColor { get; }
        double LineWidth { get; }
        double BorderWidth { get; }
        LineDashStyle LineDashStyle { get; }

        Color ForecastColor { get; }
        GradientColor ForecastGradientColor { get; }
        GradientColor ForecastGradientColorTwo { get; }
        Color ForecastBorderColor { get; }
        double ForecastLineWidth { get; }
        double ForecastBorderWidth { get; }
        LineDashStyle ForecastLineDashStyle { get; }

        MarkerStyle MarkerStyle {get;set;}

        Color MarkerColor {get;set;}

        double MarkerSize{get;set;}

        MarkerStyle ForecastMarkerStyle {get;set;}

        Color ForecastMarkerColor {get;set;}

        double ForecastMarkerSize {get;set;}
    }
}
