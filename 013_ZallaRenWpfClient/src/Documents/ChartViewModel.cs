using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Analytics.Document;
using ZallaRen.Analytics.DynamicText;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using Unity.Resolution;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Chart;
using ZallaRen.WpfClient.CommonViewProperties;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Documents
{
    /// <summary>
    /// The view model of a chart analysis (time, category and scatter charts): the chart's
    /// properties as the manuscript holds them, loaded again after each calculation, with each edit
    /// written back to the document. The chart is drawn from these properties by the chart renderer.
    /// </summary>
    public abstract class ChartViewModel : TimeChartProperties, IPresentationViewModel, ICommandTarget, ICommandBarSource
    {
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private readonly ChartPropertiesConnection m_connection;
        private readonly ChartCommandBar m_chartCommandBar;
        private bool m_isInitializedWithData;

        static ChartViewModel()
        {
            ManuscriptUtilities.RegisterApplyVariables<ChartViewModel>((store, variables, converter) => ManuscriptUtilities.ApplyVariables(typeof(TimeChartProperties), store, variables, converter));
        }

        protected ChartViewModel(ILogger logger, IErrorSink errorSink, ChartViewPropertiesDependencies baseDependencies, CalendarScatterChartViewModelDependencies dependencies)
        {
            Logger = logger;
            ErrorSink = errorSink;
            Resolver = baseDependencies.Resolver;
            Converter = baseDependencies.Converter;
            DialogHost = baseDependencies.DialogHost;
            CommandBarService = baseDependencies.CommandBarService;
            UsageCounter = baseDependencies.UsageCounter;
            // The panes and the copyright are made as their view forms, so the range paint dialog
            // and the copyright commands find them.
            m_connection = new ChartPropertiesConnection(this, Converter, new RecordFactory(Resolver)
                .RegisterType<PaneProperties, PaneViewProperties>()
                .RegisterType<CopyrightProperties, Chart.CopyrightViewProperties>());
            m_chartCommandBar = new ChartCommandBar { Properties = this };
        }

        public ILogger Logger { get; }

        public IErrorSink ErrorSink { get; }

        public IPerDocumentResolver Resolver { get; }

        public IConverter Converter { get; }

        public IModalDialogHost DialogHost { get; }

        public ICommandBarService CommandBarService { get; }

        public IUsageCounter UsageCounter { get; }

        public Guid AnalysisId => m_connection.AnalysisId;

        /// <summary>
        /// Whether the chart is drawn for an image rather than shown; the binder's page builders
        /// set it while they render.
        /// </summary>
        public bool IsBackgroundRender { get; set; }

        /// <summary>
        /// The size in pixels the chart is shown at, for the chart's view to write as it lays the
        /// chart out (zero until then).
        /// </summary>
        public double ActualWidth { get; set; }

        public double ActualHeight { get; set; }

        public ChartSizeUnit PresentationViewModelUnit => Unit;

        public string PresentationTitle => MainTitle?.TitleResult;

        public bool IsSizeDynamic => !IsFixedSize;

        public TimeSpan GetFullAnimationDuration() => GetFullAnimationDurationWithOutEndDelay() + TimeSpan.FromSeconds(AnimationEndDelay);

        public TimeSpan GetFullAnimationDurationWithOutEndDelay() => TimeSpan.FromSeconds(AnimationDelay + AnimationDuration);

        /// <summary>
        /// The name of the analysis kind this chart shows ("TimeChart", "CategoryChart",
        /// "ScatterChart" ...).
        /// </summary>
        public string AnalysisName => m_connection.Document?.GetAnalysisInformation(AnalysisId)?.AnalysisName;

        /// <summary>
        /// The chart elements the user has selected (copyright, panes, graphs ...).
        /// </summary>
        public ObservableCollection<object> SelectedValues { get; } = new ObservableCollection<object>();

        /// <summary>
        /// The chart elements the user can pick from the menu's selection list; the elements of a
        /// time, category or scatter chart are picked on the chart itself, so it stays empty.
        /// </summary>
        public ObservableCollection<ISelectableViewModel> SelectableItems { get; } = new ObservableCollection<ISelectableViewModel>();

        /// <summary>
        /// The panes the chart draws, each a <see cref="IPaneViewProperties"/>.
        /// </summary>
        public IEnumerable<PaneProperties> ActualPanes => Panes?.Channels ?? Enumerable.Empty<PaneProperties>();

        public virtual AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.StyleSheet | AnalysisViewModelCapabilities.EditExpression;

        public bool IsBusyDuringCalculate => false;

        public bool IsInitializedWithData
        {
            get => m_isInitializedWithData;
            private set => UpdateProperty(ref m_isInitializedWithData, value);
        }

        public bool IsUpdatingFromCalculationResult => m_connection.IsUpdatingFromCalculationResult;

        public IReadOnlyList<ICommandBar> CommandBars
        {
            get
            {
                var commandBars = new List<ICommandBar>();
                GetCommandBarsOverride(commandBars);
                return commandBars;
            }
        }

        void IAnalysisViewModel.Initialize(Guid analysisId, IManuscriptDataViewModel document, bool isBackgroundRender)
        {
            IsBackgroundRender = isBackgroundRender;
            m_connection.Initialize(analysisId, document, OnLoaded);
            IsInitializedWithData = true;
        }

        /// <summary>
        /// Loads the chart's properties from the analysis' latest calculation result.
        /// </summary>
        protected void RefreshPropertiesFromCalculationResult() => m_connection.Refresh(OnLoaded);

        private void OnLoaded(ReadOnlyCalculationResult result) => OnPropertyChanged(nameof(ActualPanes));

        /// <summary>
        /// While the returned scope is open, changes to the properties are not written to the
        /// document.
        /// </summary>
        protected IDisposable BlockDataModelUpdates() => m_connection.BlockUpdates();

        /// <summary>
        /// Writes the whole chart, its panes included, to the document as one change.
        /// </summary>
        protected void UpdateManuscriptFromChannels(string description)
        {
            m_connection.Document.PropertiesChanged(AnalysisId, this, null, description);
        }

        public IUndoTransaction BeginUndoTransaction(string description) => m_connection.BeginUndoTransaction(description);

        protected void AddHandler(ICommand command, Action<object> handler) => m_routedCommandHelper.AddHandler(command, handler);

        protected void AddHandler(ICommand command, Action<object> handler, Func<object, bool> canExecute) => m_routedCommandHelper.AddHandler(command, handler, canExecute);

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        /// <summary>
        /// Shows the pane layout dialog; the changes are kept only when it closes with OK.
        /// </summary>
        protected void ExecuteLayout(object parameter)
        {
            var dialog = Resolver.Resolve<GraphLayoutViewModel>(new ParameterOverride(typeof(ChartViewModel), this));
            // The panes are edited in place; the changes are kept only when the dialog closes with OK.
            using (var transaction = BeginUndoTransaction("Change of graph layout"))
            {
                if (DialogHost.ShowDialog(dialog) == true)
                    transaction.Commit();
            }
            UsageCounter.Increment("WpfClient.Document.TimeChart.Layout");
        }

        protected bool CanExecuteEditDynamicText(object value) => CanEditDynamicText(value ?? SelectedValues.FirstOrDefault());

        /// <summary>
        /// Whether the value is a text item (or holds one) whose dynamic text can be edited.
        /// </summary>
        public static bool CanEditDynamicText(object value)
        {
            var item = value is IEditableDynamicTextItemSource source ? source.EditableItem : value as IEditableDynamicTextItem;
            return item?.ExpressionContext != null;
        }

        /// <summary>
        /// Selects the text item and shows its properties, where its dynamic text is edited.
        /// </summary>
        protected void ExecuteEditDynamicText(object value)
        {
            if (SelectOnly(SelectedValues, value))
                ShowPropertiesForSelectedElement();
        }

        /// <summary>
        /// Makes the value (with none, the first selected element) the only selected element;
        /// false when there is none.
        /// </summary>
        public static bool SelectOnly(ObservableCollection<object> selectedValues, object value)
        {
            value ??= selectedValues.FirstOrDefault();
            if (value == null)
                return false;
            if (!selectedValues.Contains(value))
            {
                selectedValues.Clear();
                selectedValues.Add(value);
            }
            return true;
        }

        /// <summary>
        /// Replaces the copyright's logotype with an SVG file that the user picks.
        /// </summary>
        protected void ExecuteEditSvg(object value)
        {
            if (value is CopyrightProperties copyright && TryReadSvgFile(ErrorSink, out var svg))
                copyright.Svg = svg;
        }

        /// <summary>
        /// Reads an SVG file that the user picks (a copyright logotype); false when none is picked
        /// or it can't be read.
        /// </summary>
        public static bool TryReadSvgFile(IErrorSink errorSink, out string svg)
        {
            svg = null;
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "SVG files (*.svg)|*.svg", CheckFileExists = true };
            if (dialog.ShowDialog() != true)
                return false;
            try
            {
                svg = File.ReadAllText(dialog.FileName);
                return true;
            }
            catch (IOException ex)
            {
                errorSink.ReportError(ex, "The SVG file could not be read.");
                return false;
            }
        }

        /// <summary>
        /// Shows the command bars of the selected chart element.
        /// </summary>
        public virtual void ShowPropertiesForSelectedElement()
        {
            CommandBarService.NotifyRefresh(true);
        }

        /// <summary>
        /// The bars of the selected elements, then the chart's own bar, which is always last.
        /// </summary>
        protected virtual void GetCommandBarsOverride(IList<ICommandBar> commandBars)
        {
            foreach (var selection in SelectedValues.OfType<ISelectionInformation>())
            {
                foreach (var commandBar in selection.CommandBars)
                    commandBars.Add(commandBar);
            }
            commandBars.Add(m_chartCommandBar);
        }
    }
}
