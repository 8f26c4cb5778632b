using ZallaRen.WpfClient.Controls;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// The chart layout dialog of a time, category or scatter chart: its panes.
    /// </summary>
    public sealed class ChartLayoutDialog : ListEditorDialog<GraphLayoutViewModel>
    {
        public ChartLayoutDialog()
            : base("Chart layout", "Chart.Panes.Channels", nameof(GraphLayoutViewModel.AddPaneCommand), nameof(GraphLayoutViewModel.RemovePaneCommand))
        {
        }
    }

    /// <summary>
    /// The range paint dialog: the chart's painted intervals.
    /// </summary>
    public sealed class RangePaintDialog : ListEditorDialog<RangePaintDialogViewModel>
    {
        public RangePaintDialog()
            : base("Range paint", nameof(RangePaintDialogViewModel.Intervals), nameof(RangePaintDialogViewModel.AddCommand), nameof(RangePaintDialogViewModel.RemoveCommand))
        {
        }
    }
}
