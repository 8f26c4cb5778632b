/*
 * Lets the user edit a pie chart's list of pies in place. The view model offers add and remove
 * commands over Chart.Series, and each new pie takes the first input channel that no pie uses yet.
 * Whenever the series collection changes, the view model checks again whether a pie can be added.
 * The dialog class gives the list editor the path to the series and the names of the two commands
 * to bind. Dispose detaches the collection handler from the chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Prism.Commands;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.PieChart
{
    /// <summary>
    /// The pie chart layout dialog: the chart's pies, one per input series, added and removed in
    /// place.
    /// </summary>
    public sealed class ChartLayoutViewModel : WindowViewModelBase<IDialogView<ChartLayoutViewModel>>, IDisposable
    {
        public ChartLayoutViewModel(IDialogView<ChartLayoutViewModel> view, PieChartViewProperties chart, IReadOnlyCollection<object> inputChannels)
            : base(view, typeof(ChartLayoutViewModel).FullName)
        {
            Chart = chart;
            // A null collection of inputs is treated as empty, so FreeInputs yields nothing and
            // adding stays disabled.
            InputChannels = inputChannels ?? Array.Empty<object>();
            View.Model = this;
            // Adding is enabled only while some input has no pie; for example, three inputs with
            // two of them used leaves one free.
            AddSeriesCommand = new DelegateCommand(AddSeries, () => FreeInputs().Any());
            // The add command's enabled state is recomputed only when RaiseCanExecuteChanged is
            // called, so every add or remove must trigger it.
            Chart.Series.CollectionChanged += HandleSeriesChanged;
            // A chart keeps at least one pie.
            RemoveSeriesCommand = new DelegateCommand<PieSeriesProperties>(series => Chart.Series.Remove(series), series => series != null && Chart.Series.Count > 1);
            OkCommand = new DelegateCommand(() => View.Close(true));
            CancelCommand = new DelegateCommand(() => View.Close(false));
        }

        public PieChartViewProperties Chart { get; }

        /// <summary>
        /// The analysis' inputs that a pie can show (their channel ids).
        /// </summary>
        public IReadOnlyCollection<object> InputChannels { get; }

        public DelegateCommand AddSeriesCommand { get; }

        public ICommand RemoveSeriesCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Lists the recognised channel ids that no series uses as its InputChannelId. Inputs of
        /// other types map to null and are skipped.
        /// </summary>
        private IEnumerable<string> FreeInputs() =>
            InputChannels.Select(ChannelId).Where(id => id != null && Chart.Series.All(s => s.InputChannelId != id));

        /// <summary>
        /// Adds a pie for the first input that has none.
        /// </summary>
        private void AddSeries()
        {
            var input = FreeInputs().FirstOrDefault();
            // Null when every input already has a pie.
            if (input != null)
                Chart.Series.Add(new PieSeriesProperties { AnalysisChannelId = Manuscript.CreateChannelId(), InputChannelId = input });
        }

        private static string ChannelId(object input) => input switch
        {
            ReadOnlyChannelCalculationResult channel => channel.Id,
            ReadOnlyListChannelCalculationResult list => list.Id,
            _ => null
        };

        private void HandleSeriesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => AddSeriesCommand.RaiseCanExecuteChanged();

        public void Dispose()
        {
            // Detaching here lets the chart, which outlives the dialog, stop calling back into
            // this view model.
            Chart.Series.CollectionChanged -= HandleSeriesChanged;
        }
    }

    public sealed class ChartLayoutDialog : ListEditorDialog<ChartLayoutViewModel>
    {
        public ChartLayoutDialog()
            : base("Pie chart layout", "Chart.Series", nameof(ChartLayoutViewModel.AddSeriesCommand), nameof(ChartLayoutViewModel.RemoveSeriesCommand))
        {
        }
    }
}
