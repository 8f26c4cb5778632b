/*
 * Lists the three column separator modes: All, Content, or HeaderAndFooter.
 */
namespace ZallaRen.WpfClient.Analyses.BarChart
{
    public enum ColumnSeparatorMode
    {
        All,
        Content,
        HeaderAndFooter
    }
}
