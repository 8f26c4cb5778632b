using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PieChart;
using ZallaRen.AnalyticsProperties.Analyses.Common;
using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.Common.Enums;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.CommonViewProperties;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.PieChart
{
    /// <summary>
    /// The view of a pie chart analysis: the chart's properties as the manuscript holds them, loaded
    /// again after each calculation, with each edit written back to the document. The chart is
    /// drawn from these properties by the chart renderer.
    /// </summary>
    public abstract class PieChartViewProperties : PieChartProperties, IPresentationViewModel, ICommandTarget, ICommandBarSource
    {
        private readonly RoutedCommandHelper m_routedCommandHelper = new RoutedCommandHelper();
        private readonly ChartPropertiesConnection m_connection;
        private readonly IAccountRoleSource m_accountRoleSource;
        private bool m_isInitializedWithData;

        /// <summary>
        /// The document the chart is in; null until the view model is initialized.
        /// </summary>
        protected IManuscriptDataViewModel m_manuscript;

        static PieChartViewProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<PieChartViewProperties>((store, variables, converter) => ManuscriptUtilities.ApplyVariables(typeof(PieChartProperties), store, variables, converter));
        }

        protected PieChartViewProperties(ILogger logger, PieChartViewPropertiesDependencies dependencies)
        {
            Logger = logger;
            Resolver = dependencies.Resolver;
            Converter = dependencies.Converter;
            DialogHost = dependencies.DialogHost;
            CommandBarService = dependencies.CommandBarService;
            UsageCounter = dependencies.UsageCounter;
            m_accountRoleSource = dependencies.AccountRoleSource;
            // The copyright and the slices are made as their view forms, so the copyright commands
            // find the one and the selection list shows the others.
            m_connection = new ChartPropertiesConnection(this, Converter, new RecordFactory(Resolver)
                .RegisterType<CopyrightProperties, CopyrightViewProperties>()
                .RegisterType<SliceProperties, SliceViewProperties>());
        }

        public ILogger Logger { get; }

        public IPerDocumentResolver Resolver { get; }

        public IConverter Converter { get; }

        public IModalDialogHost? DialogHost { get; }

        public ICommandBarService CommandBarService { get; }

        public IUsageCounter UsageCounter { get; }

        public Guid AnalysisId => m_connection.AnalysisId;

        /// <summary>
        /// Whether the chart is drawn for an image rather than shown; a copy and the binder's page
        /// builders set it while they render.
        /// </summary>
        public bool IsBackgroundRender { get; set; }

        public IAnalysisInformation AnalysisInformation => m_manuscript?.GetAnalysisInformation(AnalysisId);

        /// <summary>
        /// The size in pixels the chart is shown at, for the chart's view to write as it lays the chart out
        /// (zero until then).
        /// </summary>
        public double ActualWidth { get; set; }

        public double ActualHeight { get; set; }

        public ChartSizeUnit PresentationViewModelUnit => Unit;

        public string PresentationTitle => MainTitle?.TextOutput;

        public bool IsSizeDynamic => !IsFixedSize;

        /// <summary>
        /// A pie chart is not animated.
        /// </summary>
        public TimeSpan GetFullAnimationDuration() => TimeSpan.Zero;

        public TimeSpan GetFullAnimationDurationWithOutEndDelay() => TimeSpan.Zero;

        /// <summary>
        /// Whether the user's account may use document variables.
        /// </summary>
        public bool AllowVariableAccess => m_accountRoleSource.HasAccess("FeatureAnalyticsVariables");

        /// <summary>
        /// The chart elements the user has selected (copyright, slices ...).
        /// </summary>
        public ObservableCollection<object> SelectedValues { get; } = new ObservableCollection<object>();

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
            Initialize(analysisId, document);
            IsInitializedWithData = true;
        }

        protected virtual void Initialize(Guid analysisId, IManuscriptDataViewModel manuscript)
        {
            m_manuscript = manuscript;
            m_connection.Initialize(analysisId, manuscript, OnUpdatedFromChannelResults);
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
