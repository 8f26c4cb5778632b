using ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.WpfClient.Metadata.Style.Chart
{
    /// <summary>
    /// The style of a chart element as the user copies it to paste onto another: its fill, and its
    /// fill where it shows forecast values.
    /// </summary>
    public sealed record StyleData(GradientColor Fill, GradientColor ForecastFill);
}
