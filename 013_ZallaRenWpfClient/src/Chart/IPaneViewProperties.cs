using ZallaRen.AnalyticsProperties.Analyses.TimeChart;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// A pane of a chart as the chart view model shows it.
    /// </summary>
    public interface IPaneViewProperties
    {
        RangePaintCollectionProperties RangePaint { get; }
    }

    /// <summary>
    /// The pane that the chart view model's record factory makes for each pane of the manuscript.
    /// </summary>
    public sealed class PaneViewProperties : PaneProperties, IPaneViewProperties
    {
    }
}
