/*
 * Backs two list dialogs of a bar chart: the layout dialog, whose rows are the chart's columns,
 * and the format rules dialog, whose rows are its rules. Each view model makes itself its view's
 * model and edits the collection it was given directly, so an added or removed row changes the
 * chart at once. OK and Cancel only close the view with true or false; neither undoes anything
 * here. Each dialog class passes ListEditorDialog a title, the binding path of its list and the
 * names of its add and remove commands.
 */
using System.Windows.Input;
using Prism.Commands;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.BarChart.FormatRules;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// The bar chart layout dialog: the chart's columns, removed in place.
    /// </summary>
    public sealed class ChartLayoutViewModel : WindowViewModelBase<IDialogView<ChartLayoutViewModel>>
    {
        public ChartLayoutViewModel(IDialogView<ChartLayoutViewModel> view, BarChartViewProperties chart)
            : base(view, typeof(ChartLayoutViewModel).FullName)
        {
            Chart = chart;
            // Set before the commands are made, so the view's bindings to the command names go
            // through this model.
            View.Model = this;
            // A chart keeps at least one column.
            RemoveColumnCommand = new DelegateCommand<ColumnProperties>(column => Chart.Channels.Remove(column), column => column != null && Chart.Channels.Count > 1);
            OkCommand = new DelegateCommand(() => View.Close(true));
            CancelCommand = new DelegateCommand(() => View.Close(false));
        }

        public BarChartViewProperties Chart { get; }

        public ICommand RemoveColumnCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }
    }

    public sealed class ChartLayoutDialog : ListEditorDialog<ChartLayoutViewModel>
    {
        /// <summary>
        /// No add command name is given, so this dialog can only remove columns, never add them.
        /// </summary>
        public ChartLayoutDialog()
            : base("Bar chart layout", "Chart.Channels", null, nameof(ChartLayoutViewModel.RemoveColumnCommand))
        {
        }
    }

    /// <summary>
    /// The dialog of a bar chart's format rules: the rules, added and removed in place.
    /// </summary>
    public sealed class EditRulesDialogViewModel : WindowViewModelBase<IDialogView<EditRulesDialogViewModel>>
    {
        public EditRulesDialogViewModel(IDialogView<EditRulesDialogViewModel> view, FormatRulesProperties rules)
            : base(view, typeof(EditRulesDialogViewModel).FullName)
        {
            Rules = rules;
            View.Model = this;
            // A new rule gets a fresh channel id and an index one past the highest in use, not the
            // count: with indexes 0 and 3 the new rule gets 4, and an empty list starts at 0.
            AddRuleCommand = new DelegateCommand(() => Rules.Rules.Add(new FormatRuleProperties { AnalysisChannelId = AnalyticsProperties.Manuscript.CreateChannelId(), Index = Rules.Rules.Count == 0 ? 0 : Rules.Rules.Max(r => r.Index) + 1 }));
            // Removing is allowed for any selected rule, so, unlike columns, the list may become
            // empty.
            RemoveRuleCommand = new DelegateCommand<FormatRuleProperties>(rule => Rules.Rules.Remove(rule), rule => rule != null);
            OkCommand = new DelegateCommand(() => View.Close(true));
            CancelCommand = new DelegateCommand(() => View.Close(false));
        }

        public FormatRulesProperties Rules { get; }

        public ICommand AddRuleCommand { get; }

        public ICommand RemoveRuleCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }
    }

    public sealed class EditRulesDialog : ListEditorDialog<EditRulesDialogViewModel>
    {
        public EditRulesDialog()
            : base("Format rules", "Rules.Rules", nameof(EditRulesDialogViewModel.AddRuleCommand), nameof(EditRulesDialogViewModel.RemoveRuleCommand))
        {
        }
    }
}
