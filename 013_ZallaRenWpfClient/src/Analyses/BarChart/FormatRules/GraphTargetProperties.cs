/*
 * Empty channel properties type for graph targets; adds nothing to its base.
 */
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;

namespace ZallaRen.WpfClient.Analyses.BarChart.FormatRules
{
    public class GraphTargetProperties : ChannelPropertiesBase
    {
    }
}
