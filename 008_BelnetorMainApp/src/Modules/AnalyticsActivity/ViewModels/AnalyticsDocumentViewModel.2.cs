/*
 * View model for one analytics document view. It keeps the editable document labels in step with
 * the document's file metadata, and fetches label suggestions for the document's path. It decides
 * when the comment area, comment text and comment button show, using a global comments mode plus a
 * per-view override. It shows a chart warning driven by a stored setting and the manuscript view
 * model. It puts data-store definitions for an analysis on the clipboard, either linked to the
 * saved file or built from a temporary copy of the document. The constructor does all event
 * wiring, so every handler below depends on it having run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen;
using ZallaRen.Analytics;
using ZallaRen.AccountSettings;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.DocumentLabels;
using ZallaRen.Communication.Entity;
using ZallaRen.Services.Events;
using ZallaRen.Settings2;
using ZallaRen.UndoRedo;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.OLE;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Documents;
using Belnetor.MainApp.Modules.AnalyticsActivity.Settings;
using Prism.Commands;
using Prism.Events;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;


namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

    public sealed partial class AnalyticsDocumentViewModel :

        ViewModel<IView<AnalyticsDocumentViewModel>>,
        IDocumentViewModel,
        IHeaderInfoProvider<DocumentHeaderInfo>,
        IWeakEventListener
    {
        public ObservableCollection<string> DocumentLabelsSuggestions { get; } = [];
        public ObservableCollection<string> DocumentLabels { get; } = [];
        /// <summary>
        /// Claimed only while UpdateDocumentLabels edits DocumentLabels. While it is claimed, the
        /// collection-changed handler ignores the edits that method makes itself.
        /// </summary>
        private readonly InProgressFlag m_labelsChangeFlag = new();

        public AnalyticsDocumentViewModel(
            ILogger logger,
            IView<AnalyticsDocumentViewModel> view,
            IManuscriptViewModel documentViewModel,
            IFileDocument document,
            IAnalyticsDocumentState state, IUsageCounter usageCounter, IEventAggregator eventAggregator,
            IAnalyticsActivity activity, IAnalyticsViewState analyticsViewState, IErrorSink errorSink,
            IProgressTrackerController progressTracker, IBinderWindowController binderController,
            ICopySpecialController copySpecialController, IDocumentLabelsProvider labelsProvider,
            IAccountRoleSource accountRoleSource, ISettingsRepository settingsRepository,
            ManuscriptViewModel manuscriptViewModel,
            AnalysisTreeOperations analysisTreeOperations,
            AvailableMacrosForMultipleEntitiesProviderViewModel availableMacrosForMultiple): base(view)
        {
            // Weak listeners route to ReceiveWeakEvent for the comment mode and comment text. A
            // weak handler re-raises ShowChartAutoWarning whenever CalculationInProgress changes.
            // The document's PropertyChanged uses a normal subscription.
            view.Model = this;
            m_logger = logger;
            m_errorSink = errorSink;
            m_labelsProvider = labelsProvider;
            AnalysisTreeOperations = analysisTreeOperations;
            m_progressTracker = progressTracker;
            m_binderController = binderController;
            m_copySpecialController = copySpecialController;
            Output = documentViewModel;
            m_analyticsViewState = analyticsViewState;
            m_document = document;
            State = state;
            m_usageCounter = usageCounter;
            m_eventAggregator = eventAggregator;
            m_accountRoleSource = accountRoleSource;
            m_settingsRepository = settingsRepository;
            ManuscriptViewModel = manuscriptViewModel;
            Activity = activity;
            PropertyChangedEventManager.AddListener(m_analyticsViewState, this, nameof(IAnalyticsViewState.CommentsFieldMode));
            PropertyChangedEventManager.AddListener(documentViewModel, this, nameof(ManuscriptViewModel.AnalysisComment));

            PropertyChangedEventManager.AddHandler(manuscriptViewModel, CalculationChanged, "CalculationInProgress");



            // CopySpecial reuses CanCopyDataSet, so it is enabled for the same analyses as a plain
            // copy. The linked copy also requires a saved file path.
            CopyDataSet = new DelegateCommand<AnalysisViewModel>(a => ExecuteCopyDataSet(a), CanCopyDataSet);
            CopyLinkedDataSet = new DelegateCommand<AnalysisViewModel>(a => ExecuteCopyLinkedDataSet(a), CanCopyLinkedDataSet);
            CopySpecial = new DelegateCommand<AnalysisViewModel>(ExecuteCopySpecial, CanCopyDataSet);
            MakePrimaryPresentation = new DelegateCommand<AnalysisViewModel>(ExecuteMakePrimaryPresentation, CanMakePrimaryPresentation);

            DragSource = new PresentationDragSource(m_document);
            DropTarget = new AnalyticsNodeDropTarget(Output);
            m_document.PropertyChanged += HandleDocumentChanged;

            // Paired with the decrement in the finalizer, so the global counter tracks instances
            // not yet finalized.
            GlobalCounters.AnalyticsDocumentViewModelIncrement();
            // Started without being awaited. Its exceptions go to IgnoreExceptions with the
            // logger.
            GetLabelsSuggestions().IgnoreExceptions(logger);
            HasVariableFeature = m_accountRoleSource.HasAccess("FeatureAnalyticsVariables");
            DocumentLabels.CollectionChanged += OnDocumentLabelsChanged;
            // Blocks on the settings load so the warning flag is set before the view binds to it.
            // Later changes arrive through SettingsChanged.
            ChartAutoWarningEnabled = settingsRepository.Load<IAnalyticsSettings>().Result
                .ChartWarningEnabled;
            settingsRepository.Subscribe<IAnalyticsSettings>(SettingsChanged, ThreadingMethod.RunAndWaitForResult);
        }

        ~AnalyticsDocumentViewModel()
        {
            GlobalCounters.AnalyticsDocumentViewModelDecrement();
        }

        private async Task SettingsChanged(Func<IAnalyticsSettings> func)
        {
            // Reads the current settings through the supplied function. Setting
            // ChartAutoWarningEnabled also raises ShowChartAutoWarning, via its
            // NotifyPropertyChangedFor attribute.
            ChartAutoWarningEnabled = func().ChartWarningEnabled;
        }

        [RelayCommand]
        private void DisableChartWarning()
        {
            // Loads the settings synchronously, turns the warning off and saves without waiting.
            // The save's exceptions and result are discarded. The generated
            // DisableChartWarningCommand exposes this to the view.
            var settings = m_settingsRepository.Load<IAnalyticsSettings>().Result;
            settings.ChartWarningEnabled = false;
            m_settingsRepository.Save(settings).IgnoreExceptionsAndResult();
        }

        private void CalculationChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only the warning's visibility is refreshed here, because ShowChartAutoWarning reads
            // WillIncludeNewSeriesAutomatically each time it is evaluated.
            OnPropertyChanged(nameof(ShowChartAutoWarning));
        }

        private async Task GetLabelsSuggestions()
        {
            // This needs to be run on the main thread, this ViewModel is audited and only
            // applied on the Main thread.
            TaskUtilities.VerifyAccess();
            // ConfigureAwait(true) resumes on the main thread, so the bound collection is changed
            // there. Results are appended to the collection's existing items.
            DocumentLabelsSuggestions.AddRange(await m_labelsProvider.GetDocumentLabelSuggestions(new DocumentLabelContext(m_document.Path)).ConfigureAwait(true)!);

        }

        private void OnDocumentLabelsChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Only user edits to an AnalyticsDocument reach here. Edits made inside
            // UpdateDocumentLabels are skipped by the claimed flag, which also keeps them out of
            // the usage counts.
            if (m_document is AnalyticsDocument && !m_labelsChangeFlag.IsClaimed)
            {
                // The counter name ends with the collection action, for example
                // "MainApp.AnalyticsActivity.DocumentLabels.Add".
                m_usageCounter.Increment($"MainApp.AnalyticsActivity.DocumentLabels.{e.Action.ToString()}");

                var newLabels = DocumentLabels.ToList();
                // The list passed in is a copy of DocumentLabels itself, so the diff below changes
                // nothing. The call only pushes the current labels to the document.
                UpdateDocumentLabels(newLabels);
            }
        }

        /// <summary>
        /// Makes DocumentLabels match the given list with the fewest collection edits, then reports
        /// the result to the document. Example: labels [b, a] and incoming [a, c] give added [c]
        /// and removed [b], ending as [a, c]. Kept items stay in place and new items go at the end.
        /// An incoming duplicate not already present is added twice.
        /// </summary>
        private void UpdateDocumentLabels(List<string> changeingLabels)
        {
            bool isLabelChanged(string item)
            {
                return !DocumentLabels.Contains(item);
            }
            bool isDocumentChanged(string l)
            {
                return !changeingLabels.Contains(l);
            }
            // Stops re-entry while an update is already changing the collection.
            if (m_labelsChangeFlag.IsClaimed)
            {
                return;
            }

            // Released when the method returns. The Remove and AddRange calls below raise
            // CollectionChanged while the flag is claimed.
            using var flag = m_labelsChangeFlag.Claim();

            // Materialized before any removal, so the added items are computed against the labels
            // as they were on entry.
            List<string> newLabels = (from item in changeingLabels
                                      where isLabelChanged(item)
                                      select item).ToList();
            (from item in DocumentLabels
             where isDocumentChanged(item)
             select item).ToList().ForEach(l => DocumentLabels.Remove(l));
            // The cast requires m_document to be an AnalyticsDocument. Both callers reach this
            // point with that document type expected: one checks the type, and the FileMeta path
            // relies on it.
            DocumentLabels.AddRange(newLabels);

            ((AnalyticsDocument)m_document).ExecuteOnDocumentLabelsChanged(DocumentLabels.ToList());
        }

        public static readonly RoutedCommand SelectAnalyses = new RoutedUICommand("Select analysis", "SelectAnalyses", typeof(AnalyticsDocumentViewModel));

        public bool LabelsIsReadOnly { get; }
        public bool IsEmbedded => m_document.IsEmbedded;
        public IDropTarget DropTarget { get; }
        public IDropSource DragSource { get; }
        public ICommand CopyDataSet { get; }
        public ICommand CopyLinkedDataSet { get; }
        public ICommand CopySpecial { get; }
        public ICommand MakePrimaryPresentation { get; }
        public IDocument Document => m_document;
        object IDocumentViewModel.View => View;
        public IManuscriptViewModel Output { get; }
        public bool HasVariableFeature { get; }

        public DocumentHeaderInfo HeaderInfo
        {
            get
            {
                if (Document is not IFileDocument document)
                {
                    return DocumentHeaderInfo.Empty;
                }

                // A fresh header object is resolved and initialized on every read.
                // HandleDocumentChanged raises HeaderInfo so the view reads it again.
                return document.Resolver.Resolve<DocumentHeaderInfo>().Initialize(document.Name, document.Path, document.State);
            }
        }

        public IAnalyticsDocumentState State { get; }
        public IAnalyticsActivity Activity { get; }
        public ManuscriptViewModel ManuscriptViewModel { get; }
        public AnalysisTreeOperations AnalysisTreeOperations { get; }
        /// <summary>
        /// The area is hidden only when the mode is Hide and the comment is blank. Any non-blank
        /// comment forces the area to show.
        /// </summary>
        public bool ShowCommentArea =>
            m_analyticsViewState!.CommentsFieldMode != CommentsFieldMode.Hide || !string.IsNullOrWhiteSpace(Output.AnalysisComment);

        /// <summary>
        /// Never shown in AlwaysShow mode, and always shown in AutoShow mode. In any other mode it
        /// shows only when a comment exists. Example: Hide mode with the comment "x" gives true.
        /// </summary>
        public bool ShowCommentButton => m_analyticsViewState!.CommentsFieldMode != CommentsFieldMode.AlwaysShow &&
            (m_analyticsViewState!.CommentsFieldMode == CommentsFieldMode.AutoShow || !string.IsNullOrWhiteSpace(Output.AnalysisComment));

        public bool ShowCommentText
        {
            // The global AlwaysShow mode wins over the per-view choice. Otherwise a local
            // AlwaysShow shows the text, a local Hide hides it, and any other local mode shows the
            // text only when a comment exists.
            get =>
                m_analyticsViewState!.CommentsFieldMode == CommentsFieldMode.AlwaysShow ||
                m_commentsFieldMode == CommentsFieldMode.AlwaysShow ||
                (m_commentsFieldMode != CommentsFieldMode.Hide && !string.IsNullOrWhiteSpace(Output.AnalysisComment));
            set
            {
                // Writing the value the getter already returns does nothing. Otherwise the
                // per-view mode becomes AlwaysShow or Hide, and this changes only this view.
                if (value != ShowCommentText)
                {
                    m_commentsFieldMode = value ? CommentsFieldMode.AlwaysShow : CommentsFieldMode.Hide;

                    OnPropertyChanged(nameof(ShowCommentText));
                }
            }
        }

        /// <summary>
        /// The generated ChartAutoWarningEnabled property also raises a change for
        /// ShowChartAutoWarning.
        /// </summary>
        [ ObservableProperty, NotifyPropertyChangedFor(nameof(ShowChartAutoWarning)) ]
        private bool chartAutoWarningEnabled;

        public bool ShowChartAutoWarning => ChartAutoWarningEnabled && ManuscriptViewModel.WillIncludeNewSeriesAutomatically();

        /// <summary>
        /// Null when the document is embedded.
        /// </summary>
        public IReadOnlyCollection<BinderWindowViewModel>? Binders => IsEmbedded ? null : m_binderController.Binders;

        public AnalysisViewModel? SelectedAnalysis { get; set; }

        public void AddExpressions(IEnumerable<IEntityIdentifier> expressions)
        {
            // Other handlers of AddExpressionsEvent get the first chance. Only when none sets
            // Handled are the expressions added here, inside one undo transaction.
            m_logger.LogDebug($"AddExpressions \'{ string.Join(", ", expressions.Select(id => id.PreferredName()))}\'.");
            AddExpressionsPayload payload = new AddExpressionsPayload(expressions);
            m_eventAggregator.GetEvent<AddExpressionsEvent>().Publish(payload);
            if(!payload.Handled)
            {
                using var undo = new ManuscriptViewModelUndoTransaction(Output, "Adding expressions");
                Output.AddExpressions(expressions);
                // Commit comes after the add, so a failing add leaves the transaction disposed
                // without a commit.
                undo.Commit();
            }
        }

        public void CreateChildLists(IList<ListProperties> lists)
        {
            // An empty list returns before any logging, undo transaction, selection change or
            // usage count.
            if (lists.Count == 0)
            {
                return;
            }
            m_logger.LogDebug($"Create child lists for: \'{ string.Join(", ", lists.Select(l => l.Name))}\'.");
            using var ucontext = Output.BeginUndoTransaction("Adding lists");
            Output.CreateChildLists(lists);
            ucontext.Commit();
            // After the lists are created, the selection moves to the analysis tree root. The
            // null-forgiving Value throws if the root has no id.
            Output.SelectedAnalysisId = Output.AnalysisTreeRoot.AnalysisId!.Value;

            if (Output.ActivePresentationViewModel is SeriesListViewProperties props)
            {
                props.SelectedTabIndex = 5;
            }

            m_usageCounter.Increment("MainApp.AnalyticsActivity.CreateChildList");
        }

        /// <summary>
        /// Linked copies point back to a file, so a file document with a path is required as well
        /// as a copyable analysis.
        /// </summary>
        private bool CanCopyLinkedDataSet(AnalysisViewModel? analysis)
        {
            if (Document is not IFileDocument file)
            {
                return false;
            }

            return CanCopyDataSet(analysis) && file.Path != null;
        }

        private static bool CanCopyDataSet(AnalysisViewModel? analysis)
        {
            // An analysis without AnalysisInformation cannot be copied. Otherwise it needs at
            // least one of the series-list, channel-selectable or matrix output capabilities.
            if (analysis?.AnalysisInformation == null)
            {
                return false;
            }

            var capabilities = analysis.CalculateOutputCapabilities();
            return capabilities.HasFlag(AnalysisDataCapabilities.SeriesList) ||
                capabilities.HasFlag(AnalysisDataCapabilities.ChannelSelectable) ||
                capabilities.HasFlag(AnalysisDataCapabilities.Matrix);
        }

        private static bool CanMakePrimaryPresentation(AnalysisViewModel? analysis)
        {
            // Enabled only for presentations that are not already the primary one.
            return analysis != null && analysis.IsPresentations && analysis.IsPrimaryPresentation == false;
        }

        private void ExecuteCopyLinkedDataSet(AnalysisViewModel analysis, CopySpecialInstruction? instruction = null)
        {
            try
            {
                if (Document is IFileDocument file)
                {
                    // A linked data set refers to the file on disk, so unsaved changes must be
                    // saved first. Any dialog answer other than "save" aborts the copy.
                    if (file.IsDocumentDirty)
                    {
                        var result = m_document.Resolver.Resolve<IMessageBoxFacade>().ShowDialog(
                            "There are unsaved changes in this document.\nTo copy as linked data set, the document needs to be saved.", "Quanovel",
                            new (string, string?)[]
                            {
                                ("_Save and copy", "save"),
                                ("Cancel", null)
                            },
                            defaultOption: "save");

                        if (result != "save")
                        {
                            return;
                        }

                        file.Save();
                    }

                    // A missing calculation result ends the copy quietly, with nothing placed on
                    // the clipboard.
                    var calcResult = ((IManuscriptDataViewModel)Output).GetCalculationResult(analysis.AnalysisId!.Value);

                    if (calcResult != null)
                    {
                        var definition = file.Resolver.Resolve<IManuscriptViewModel>().CreateDocumentDataStoreDefinition(analysis, instruction);
                        definition.IsLinked = true;
                        definition.SourceDocumentMri = file.Path;
                        definition.DocumentName = EmbeddedDataStoreDataObject.GetDocumentName(m_document);

                        var capabilities = analysis.CalculateOutputCapabilities();
                        if (capabilities.HasFlag(AnalysisDataCapabilities.SeriesList) || capabilities.HasFlag(AnalysisDataCapabilities.ChannelSelectable))
                        {
                            // The series-list output is used only when the analysis is not also
                            // channel-selectable. Example: both flags set gives ChannelSelectable
                            // with TimeSeries; SeriesList alone gives OrdinalSeries.
                            var ordinal = capabilities.HasFlag(AnalysisDataCapabilities.SeriesList) && !capabilities.HasFlag(AnalysisDataCapabilities.ChannelSelectable);

                            definition.OutputSeriesType = ordinal
                                ? AnalysisDataCapabilities.SeriesList
                                : AnalysisDataCapabilities.ChannelSelectable;

                            var series = ordinal
                                ? calcResult.OrdinalSeries
                                : calcResult.TimeSeries;

                            foreach (var channel in series.ChannelCalculationResults)
                            {
                                // Every channel of the chosen series is added as an enabled
                                // channel setting.
                                definition.ChannelSettings.Add(new ChannelSetting(channel.Id, true));
                            }
                        }
                        else if (capabilities.HasFlag(AnalysisDataCapabilities.Matrix))
                        {
                            definition.OutputSeriesType = AnalysisDataCapabilities.Matrix;
                        }
                        else
                        {
                            // Returns without touching the clipboard when no supported capability
                            // remains.
                            return;
                        }

                        ClipboardUtilities.SetClipboardDataObject(
                            new EmbeddedDataStoreDataObject(definition, m_logger), m_errorSink);
                    }
                }
            }
            catch (Exception e)
            {
                // Every exception from saving, resolving or the clipboard is reported to the error
                // sink rather than thrown.
                m_errorSink.ReportError(e);
            }
        }

        private void ExecuteCopyDataSet(AnalysisViewModel? analysis, CopySpecialInstruction? instruction = null)
        {
            if (analysis != null)
            {
                // Capabilities and the calculation result come from the analysis in this document.
                // The definition itself is created from a temporary copy, so the clipboard content
                // does not depend on this document's live view model.
                var capabilities = analysis.CalculateOutputCapabilities();
                var calcResult = ((IManuscriptDataViewModel)Output).GetCalculationResult(analysis.AnalysisId!.Value);

                if (calcResult != null)
                {
                    IDocumentDataStoreDefinition definition;

                    // The temporary AnalyticsDocument is disposed when this block ends. That
                    // includes the early return after a cancellation, and the definition is used
                    // after disposal.
                    using (var document = m_document.Resolver.Resolve<IDocumentFactory>().Create<AnalyticsDocument>())
                    {
                        var dataModel = m_document.Resolver.Resolve<ManuscriptDataModel>();
                        var newManuscriptDataModel = document.Resolver.Resolve<ManuscriptDataModel>();

                        async Task setup(CancellationToken token)
                        {
                            // The copy and calculation run on the main thread.
                            // ConfigureAwait(true) keeps each continuation there.
                            TaskUtilities.VerifyAccess();

                            await dataModel.CopyToWithoutTemplate(newManuscriptDataModel, false, true, null, null, token).ConfigureAwait(true);

                            // After the copy, the copied model is calculated with OnlyAnnounce
                            // set.
                            await newManuscriptDataModel.CalculateAsync(
                                new CalculationContext { OnlyAnnounce = true },
                                token).ConfigureAwait(true);
                        }

                        var source = new CancellationTokenSource();

                        m_progressTracker.ShowProgressTracker(setup(source.Token), source, "Preparing document");

                        // A cancelled preparation returns before any definition is created, so the
                        // clipboard stays unchanged.
                        if (source.IsCancellationRequested)
                            return;

                        definition = document.Resolver.Resolve<IManuscriptViewModel>().CreateDocumentDataStoreDefinition(analysis, instruction);
                    }

                    definition.DocumentName = EmbeddedDataStoreDataObject.GetDocumentName(m_document);

                    if (capabilities.HasFlag(AnalysisDataCapabilities.SeriesList) || capabilities.HasFlag(AnalysisDataCapabilities.ChannelSelectable))
                    {
                        // This chooses between series-list and channel-selectable output the same
                        // way as the linked copy: only a series list without channel selection
                        // uses OrdinalSeries.
                        var ordinal = capabilities.HasFlag(AnalysisDataCapabilities.SeriesList) && !capabilities.HasFlag(AnalysisDataCapabilities.ChannelSelectable);

                        definition.OutputSeriesType = ordinal
                            ? AnalysisDataCapabilities.SeriesList
                            : AnalysisDataCapabilities.ChannelSelectable;

                        var series = ordinal
                            ? calcResult.OrdinalSeries
                            : calcResult.TimeSeries;

                        foreach (var channel in series.ChannelCalculationResults)
                        {
                            definition.ChannelSettings.Add(new ChannelSetting( channel.Id, true));
                        }
                    }
                    else if (capabilities.HasFlag(AnalysisDataCapabilities.Matrix))
                    {
                        definition.OutputSeriesType = AnalysisDataCapabilities.Matrix;
                    }
                    else
                    {
                        return;
                    }

                    ClipboardUtilities.SetClipboardDataObject(
                        new EmbeddedDataStoreDataObject(definition, m_logger), m_errorSink);
                }
            }
        }

        private void ExecuteCopySpecial(AnalysisViewModel analysis)
        {
            var calcResult = ((IManuscriptDataViewModel)Output).GetCalculationResult(analysis.AnalysisId!.Value);

            if (calcResult == null)
            {
                return;
            }

            // The copy options depend on the result's TalrotroDisableCopy state.
            var result = m_copySpecialController.Show(m_document.Path, calcResult.GlobalState.TalrotroDisableCopy);

            if (result != null && result.AsDataSet && result.AsLinkedDataSet)
            {
                ExecuteCopyLinkedDataSet(analysis, result);
            }
            else if (result != null && result.AsDataSet)
            {
                ExecuteCopyDataSet(analysis, result);
            }
        }

        private void ExecuteMakePrimaryPresentation(AnalysisViewModel? target)
        {
            if (target != null)
            {
                target.IsPrimaryPresentation = true;
            }
        }

        private void HandleDocumentChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A matching property name refreshes the header. The check compares names only, so a
            // "State" change raised by the document also qualifies.
            if (e.PropertyName is nameof(IDocument.DocumentChangeState) or nameof(IDocument.Name) or nameof(IAnalyticsDocumentState.State))
            {
                OnPropertyChanged(nameof(HeaderInfo));
            }

            if (e.PropertyName == nameof(IFileDocument.Path))
            {
                // A new path can change the label suggestions, so they are fetched again for that
                // path.
                GetLabelsSuggestions().IgnoreExceptions(m_logger);
                OnPropertyChanged(nameof(HeaderInfo));
            }
            if (e.PropertyName == nameof(IDocumentWithFileMeta.FileMeta))
            {
                // Missing metadata or keywords count as an empty list, and an empty list removes
                // every label. Like the other keyword path, the cast requires the sender to be an
                // IDocumentWithFileMeta.
                var labels = ((IDocumentWithFileMeta)sender!).FileMeta?.Keywords ?? Array.Empty<string>();
                UpdateDocumentLabels(labels.ToList());
            }
        }
        bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object? sender, EventArgs e)
        {
            if (managerType == typeof(PropertyChangedEventManager))
            {
                var pe = (PropertyChangedEventArgs)e;

                if (pe.PropertyName == nameof(IAnalyticsViewState.CommentsFieldMode))
                {
                    // A change to the global mode overwrites the per-view choice made through the
                    // ShowCommentText setter. This happens before the notifications below, so
                    // their getters see the new mode.
                    m_commentsFieldMode = m_analyticsViewState!.CommentsFieldMode;
                }

                if (pe.PropertyName is nameof(IAnalyticsViewState.CommentsFieldMode) or nameof(ManuscriptViewModel.AnalysisComment))
                {
                    OnPropertyChanged(nameof(ShowCommentArea));
                    OnPropertyChanged(nameof(ShowCommentText));
                    OnPropertyChanged(nameof(ShowCommentButton));
                    // True marks the event as handled. Any other property or manager falls through
                    // to false.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The per-view comment mode, read only by ShowCommentText. It is set by its setter and
        /// reset from the global mode in ReceiveWeakEvent.
        /// </summary>
        private CommentsFieldMode m_commentsFieldMode;
        private readonly IFileDocument m_document;
        private readonly IUsageCounter m_usageCounter;
        private readonly IEventAggregator m_eventAggregator;
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly IBinderWindowController m_binderController;
        private readonly ICopySpecialController m_copySpecialController;
        private readonly IAnalyticsViewState m_analyticsViewState;
        private readonly IDocumentLabelsProvider m_labelsProvider;
        private readonly IAccountRoleSource m_accountRoleSource;
        private readonly ISettingsRepository m_settingsRepository;
    }
