using System.Collections.ObjectModel;
using System.Windows.Input;
using Unity.Resolution;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.WpfClient.BarChart;

namespace ZallaRen.WpfClient.Documents
{
    /// <summary>
    /// The document view model of a bar chart: its layout dialog, copyright logotype and help.
    /// </summary>
    public abstract class BarChartViewModel : BarChartViewProperties
    {
        static BarChartViewModel()
        {
            ManuscriptUtilities.RegisterApplyVariables<BarChartViewModel>((store, variables, converter) => ManuscriptUtilities.ApplyVariables(typeof(BarChartViewProperties), store, variables, converter));
        }

        protected BarChartViewModel(ILogger logger, IErrorSink errorSink, BarChartViewPropertiesDependencies dependencies, BarChartViewModelDependencies viewModelDependencies)
            : base(logger, dependencies)
        {
            ErrorSink = errorSink;
            AddHandler(ApplicationCommands.Help, _ => viewModelDependencies.ShowHelp.Show("barchartanalysis"));
        }

        public IErrorSink ErrorSink { get; }

        /// <summary>
        /// The chart elements the user can pick from the menu's selection list; a bar chart's
        /// elements are picked on the chart itself, so it stays empty.
        /// </summary>
        public ObservableCollection<ISelectableViewModel> SelectableItems { get; } = new ObservableCollection<ISelectableViewModel>();

        /// <summary>
        /// Shows the column layout dialog; the changes are kept only when it closes with OK.
        /// </summary>
        protected void ExecuteLayout()
        {
            var dialog = Resolver.Resolve<ChartLayoutViewModel>(new ParameterOverride(typeof(BarChartViewProperties), this));
            using (var transaction = BeginUndoTransaction("Change of graph layout"))
            {
                if (DialogHost?.ShowDialog(dialog) == true)
                    transaction.Commit();
            }
            UsageCounter.Increment("WpfClient.Document.BarChart.Layout");
        }

        /// <summary>
        /// Replaces the copyright's logotype with an SVG file that the user picks.
        /// </summary>
        protected void ExecuteEditSvg(object value)
        {
            if (value is CopyrightProperties copyright && ChartViewModel.TryReadSvgFile(ErrorSink, out var svg))
                copyright.Svg = svg;
        }
    }
}
