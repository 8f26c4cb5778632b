/*
 * Gives a pie slice its gradient color, with a separate one for forecast values.
 */
using ZallaRen.WpfClient.Analyses.BarChart;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.Analyses.CommonProperties;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    public interface ISliceTemplate
    {
        GradientColor GradientColor { get; }
        GradientColor ForecastGradientColor { get; }
    }
}
