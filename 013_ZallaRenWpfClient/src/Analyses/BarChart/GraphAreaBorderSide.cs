/*
 * Seven choices for the graph area border sides, from all sides to single or paired sides.
 */
using ZallaRen.WpfClient.Analyses.BarChart.FormatRules;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Documents;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public enum GraphAreaBorderSide
    {
        All,
        LeftBottomRight,
        LeftRight,
        LeftRightExceptHeaderAndFooter,
        Top,
        Bottom,
        TopBottom
    }
}
