using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.BarChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.CommonViewProperties;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.BarChart
{
    /// <summary>
    /// The view of a bar chart analysis: the chart's properties as the manuscript holds them, loaded
    /// again after each calculation, with each edit written back to the document. The chart is
    /// drawn from these properties by the chart renderer.
    /// </summary>
    public abstract class BarChartViewProperties : BarChartProperties, IPresentationViewModel, ICommandTarget, ICommandBarSource
    {
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private readonly ChartPropertiesConnection m_connection;
        private bool m_isInitializedWithData;

        static BarChartViewProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<BarChartViewProperties>((store, variables, converter) => ManuscriptUtilities.ApplyVariables(typeof(BarChartProperties), store, variables, converter));
        }

        protected BarChartViewProperties(ILogger logger, BarChartViewPropertiesDependencies dependencies)
        {
            Logger = logger;
            Resolver = dependencies.Resolver;
            Converter = dependencies.Converter;
            DialogHost = dependencies.DialogHost;
            CommandBarService = dependencies.CommandBarService;
            UsageCounter = dependencies.UsageCounter;
            // The copyright is made as its view form, so the copyright commands find it.
            m_connection = new ChartPropertiesConnection(this, Converter, new RecordFactory(Resolver)
                .RegisterType<CopyrightProperties, CopyrightViewProperties>());
        }

        public ILogger Logger { get; }

        public IPerDocumentResolver Resolver { get; }

        public IConverter Converter { get; }

        public IModalDialogHost? DialogHost { get; }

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

        public ChartSizeUnit PresentationViewModelUnit => SelectedChartUnit;

        public string PresentationTitle => MainTitle?.TextOutput;

        /// <summary>
        /// A bar chart takes the size its columns need (its width fitted to the page where its
        /// width mode says so), so it is never sized to its container.
        /// </summary>
        public bool IsSizeDynamic => false;

        /// <summary>
        /// A bar chart is not animated.
        /// </summary>
        public TimeSpan GetFullAnimationDuration() => TimeSpan.Zero;

        public TimeSpan GetFullAnimationDurationWithOutEndDelay() => TimeSpan.Zero;

        /// <summary>
        /// The chart elements the user has selected (copyright, graphs, columns ...).
        /// </summary>
        public ObservableCollection<object> SelectedValues { get; } = new ObservableCollection<object>();

        public virtual AnalysisViewModelCapabilities Capabilities => AnalysisViewModelCapabilities.StyleSheet | AnalysisViewModelCapabilities.EditExpression | AnalysisViewModelCapabilities.CopySpecialWidth;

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
            m_connection.Initialize(analysisId, document, OnUpdatedFromChannelResults);
            IsInitializedWithData = true;
        }

        /// <summary>
        /// Called after the properties were loaded from a calculation result.
        /// </summary>
        protected virtual void OnUpdatedFromChannelResults(ReadOnlyCalculationResult calculationResult)
        {
        }

        /// <summary>
        /// While the returned scope is open, changes to the properties are not written to the
        /// document.
        /// </summary>
        protected IDisposable BlockDataModelUpdates() => m_connection.BlockUpdates();

        public IUndoTransaction BeginUndoTransaction(string description) => m_connection.BeginUndoTransaction(description);

        protected void AddHandler(ICommand command, Action<object> handler) => m_routedCommandHelper.AddHandler(command, handler);

        protected void AddHandler(ICommand command, Action<object> handler, Func<object, bool> canExecute) => m_routedCommandHelper.AddHandler(command, handler, canExecute);

        void ICommandTarget.PreviewExecute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.PreviewExecute(e);

        void ICommandTarget.Execute(ExecutedRoutedEventArgs e) => m_routedCommandHelper.Execute(e);

        void ICommandTarget.CanExecute(CanExecuteRoutedEventArgs e) => m_routedCommandHelper.CanExecute(e);

        /// <summary>
        /// Selects the text item and shows its properties, where its dynamic text is edited.
        /// </summary>
        protected void ExecuteEditDynamicText(object value)
        {
            if (ChartViewModel.SelectOnly(SelectedValues, value))
                ShowPropertiesForSelectedElement();
        }

        /// <summary>
        /// Shows the command bars of the selected chart element.
        /// </summary>
        public virtual void ShowPropertiesForSelectedElement()
        {
            CommandBarService.NotifyRefresh(true);
        }

        /// <summary>
        /// The bars of the selected elements.
        /// </summary>
        protected virtual void GetCommandBarsOverride(IList<ICommandBar> commandBars)
        {
            foreach (var selection in SelectedValues.OfType<ISelectionInformation>())
            {
                foreach (var commandBar in selection.CommandBars)
                    commandBars.Add(commandBar);
            }
        }
    }
}
