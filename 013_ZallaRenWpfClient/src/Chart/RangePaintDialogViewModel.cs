/*
 * Backs the range paint dialog. Initialize must be called with the interval collection and a
 * colour before the commands run, because Add and Remove act on Intervals, which is unset until
 * then. Edits go straight into the given collection; OK and Cancel only close the view.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;
using Prism.Commands;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Chart
{
    /// <summary>
    /// The range paint dialog: the chart's painted intervals, edited in place; a new interval takes
    /// the chart's range paint colour.
    /// </summary>
    public sealed class RangePaintDialogViewModel : WindowViewModelBase<IDialogView<RangePaintDialogViewModel>>
    {
        private Color m_defaultColor;

        public RangePaintDialogViewModel(IDialogView<RangePaintDialogViewModel> view)
            : base(view, nameof(RangePaintDialogViewModel))
        {
            View.Model = this;
            AddCommand = new DelegateCommand(Add);
            RemoveCommand = new DelegateCommand<RangePaintIntervalProperties>(interval => Intervals.Remove(interval), interval => interval != null);
            OkCommand = new DelegateCommand(() => View.Close(true));
            CancelCommand = new DelegateCommand(() => View.Close(false));
        }

        public ObservableCollection<RangePaintIntervalProperties> Intervals { get; private set; }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        public void Initialize(ObservableCollection<RangePaintIntervalProperties> intervals, Color defaultColor)
        {
            Intervals = intervals;
            m_defaultColor = defaultColor;
            // The setter is private and raises nothing, so bindings made before Initialize learn
            // of the collection only through this call.
            OnPropertyChanged(nameof(Intervals));
        }

        private void Add()
        {
            // SortOrder is the count before adding: with three intervals the new one gets 3, which
            // follows the others only if they hold 0 to 2.
            Intervals.Add(new RangePaintIntervalProperties { Color = m_defaultColor, SortOrder = Intervals.Count });
        }
    }
}
