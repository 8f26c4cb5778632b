/*
 * Backs the chart layout dialog of a chart's panes. The commands add and remove entries of the
 * chart's live pane collection, so changes apply at once, and OK or Cancel only close the view
 * with true or false.
 */
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// The chart layout dialog: the chart's panes, added, removed and sized in place.
    /// </summary>
    public sealed class GraphLayoutViewModel : WindowViewModelBase<IDialogView<GraphLayoutViewModel>>
    {
        public GraphLayoutViewModel(IDialogView<GraphLayoutViewModel> view, ChartViewModel chart)
            : base(view, nameof(GraphLayoutViewModel))
        {
            Chart = chart;
            View.Model = this;
            AddPaneCommand = new DelegateCommand(AddPane);
            // A chart keeps at least one pane.
            RemovePaneCommand = new DelegateCommand<PaneProperties>(pane => Chart.Panes.Channels.Remove(pane), pane => pane != null && Chart.Panes.Channels.Count > 1);
            OkCommand = new DelegateCommand(() => View.Close(true));
            CancelCommand = new DelegateCommand(() => View.Close(false));
        }

        public ChartViewModel Chart { get; }

        public ICommand AddPaneCommand { get; }

        public ICommand RemovePaneCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// A new pane gets a fresh channel id and the highest pane index plus one rather than the
        /// count, so an index left by a removal is not reused: with panes 0 and 2 the new pane gets
        /// 3, and with none it gets 0.
        /// </summary>
        private void AddPane()
        {
            var panes = Chart.Panes.Channels;
            panes.Add(new PaneViewProperties
            {
                ChannelId = Manuscript.CreateChannelId(),
                PaneIndex = panes.Count == 0 ? 0 : panes.Max(p => p.PaneIndex) + 1,
            });
        }
    }
}
