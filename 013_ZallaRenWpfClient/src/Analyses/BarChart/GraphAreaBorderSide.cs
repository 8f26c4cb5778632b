using ZallaRen.WpfClient.Analyses.BarChart.FormatRules;
using ZallaRen.WpfClient.Analyses.Table.GridTable;
using ZallaRen.WpfClient.Analyses.Table.GridTable.Views;
using ZallaRen.WpfClient.Analyses.Table.GridTable.Editors;
using ZallaRen.WpfClient.Caches;
using ZallaRen.WpfClient.Calendars;
using ZallaRen.WpfClient.Plots;
using ZallaRen.WpfClient.Printing;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.StyleSheets;
using ZallaRen.DataSeries;

namespace ZallaRen.WpfClient.Analyses.BarChart
{
    /// <summary>
    /// Sides of the graph area that get a border. LeftRightExceptHeaderAndFooter leaves out the
    /// header and footer rows.
    /// </summary>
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
