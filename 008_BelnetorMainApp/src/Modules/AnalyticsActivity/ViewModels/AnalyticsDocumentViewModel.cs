/*
 * View model for an analytics document view: it exposes the file document, its manuscript output
 * and header information, and commands that put an analysis on the clipboard as a data set, as a
 * linked data set or through a copy-special dialog, or make a presentation primary. Document
 * labels are synced both ways between the DocumentLabels collection and the document's file
 * metadata, with an in-progress flag so a change written in one direction is not echoed back. Weak
 * property-change listeners on the view state and the manuscript drive three comment visibility
 * flags. The chart warning follows a persisted setting through a repository subscription and is
 * re-raised whenever the manuscript's calculation state changes.
 */
using System.Collections.Specialized;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication.DocumentLabels;
using ZallaRen.Communication.Entity;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder;
using ZallaRen.WpfClient.Modules.EntityBrowser.ViewModel;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.OLE.ExcelEmbeddedDataStore;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Documents;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Document;
using ZallaRen.UsageStatistics;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Controls.SeriesGridControl;
using ZallaRen.WpfClient.Interop;
using ZallaRen.WpfClient.OLE;
using ZallaRen.WpfClient.Settings;
using ZallaRen.WpfClient.Utilities;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using JetBrains.Annotations;
using Prism.Events;
using Prism.Commands;
using ZallaRen.AccountSettings;
using ZallaRen.Analytics;
using ZallaRen.Settings2;
using ZallaRen.WindowsClient;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels {
  public sealed partial class AnalyticsDocumentViewModel : ViewModel<IView<AnalyticsDocumentViewModel>>, IDocumentViewModel, IHeaderInfoProvider<DocumentHeaderInfo>, IWeakEventListener {
    private readonly ILogger m_logger;
    private readonly IErrorSink m_errorSink;
    private readonly IDocumentLabelsProvider m_labelsProvider;
    /// <summary>
    /// Static routed UI command with this view model as owner type, shared by every instance; no
    /// handler is attached to it in this class.
    /// </summary>
    [UsedImplicitly] public static readonly RoutedCommand SelectAnalyses = new RoutedUICommand("Select analysis", nameof(SelectAnalyses), typeof(AnalyticsDocumentViewModel));



    private readonly IFileDocument m_document;
    private readonly IUsageCounter m_usageCounter;
    /// <summary>
    /// Filled asynchronously by GetLabelsSuggestions, which appends without clearing, so each path
    /// change adds to the existing entries.
    /// </summary>
    public ObservableCollection<string> DocumentLabelsSuggestions { get; } = new ObservableCollection<string>();
    /// <summary>
    /// The editable label set; user edits reach the document through OnDocumentLabelsChanged, and
    /// metadata changes reach it through UpdateDocumentLabels.
    /// </summary>
    public ObservableCollection<string> DocumentLabels { get; } = new ObservableCollection<string>();
    /// <summary>
    /// Claimed while UpdateDocumentLabels rewrites DocumentLabels, so the CollectionChanged events
    /// raised by its own Remove and AddRange calls are ignored, and re-entrant updates return at
    /// once.
    /// </summary>
    private readonly InProgressFlag m_labelsChangeFlag = new InProgressFlag();
    private readonly IEventAggregator m_eventAggregator;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IBinderWindowController m_binderController;
    private readonly ICopySpecialController m_copySpecialController;
    private readonly IAnalyticsViewState m_analyticsViewState;
    private readonly IAccountRoleSource m_accountRoleSource;
    private readonly ISettingsRepository m_settingsRepository;
    private readonly IMessageBoxFacade m_messageBoxFacade;

    public AnalyticsDocumentViewModel(
      ILogger logger,
      IView<AnalyticsDocumentViewModel> view,
      IManuscriptViewModel documentViewModel,
      IFileDocument document,
      IAnalyticsDocumentState state,
      IUsageCounter usageCounter,
      IEventAggregator eventAggregator,
      IAnalyticsActivity activity,
      IAnalyticsViewState analyticsViewState,
      IErrorSink errorSink,
      IProgressTrackerController progressTracker,
      IBinderWindowController binderController,
      ICopySpecialController copySpecialController,
      IDocumentLabelsProvider labelsProvider,
      IAccountRoleSource accountRoleSource,
      ISettingsRepository settingsRepository,
      IMessageBoxFacade messageBoxFacade,
      ManuscriptViewModel manuscriptViewModel,
      AnalysisTreeOperations analysisTreeOperations,
      AvailableMacrosForMultipleEntitiesProviderViewModel availableMacrosForMultiple) : base(view) {
      // Assigning view.Model as the last step means every command, listener and property below is
      // already set when the view receives this model.
      this.m_logger = logger;
      this.m_errorSink = errorSink;
      this.m_labelsProvider = labelsProvider;
      this.AnalysisTreeOperations = analysisTreeOperations;
      m_progressTracker = progressTracker;
      m_binderController = binderController;
      m_copySpecialController = copySpecialController;
      this.Output = documentViewModel;
      m_analyticsViewState = analyticsViewState;
      this.m_document = document;
      this.State = state;
      this.m_usageCounter = usageCounter;
      this.m_eventAggregator = eventAggregator;
      m_accountRoleSource = accountRoleSource;
      m_settingsRepository = settingsRepository;
      m_messageBoxFacade = messageBoxFacade;
      this.ManuscriptViewModel = manuscriptViewModel;
      this.Activity = activity;
      // PropertyChangedEventManager holds this instance weakly, so the view state and manuscript
      // do not keep it alive; both listeners land in ReceiveWeakEvent, filtered to the named
      // property.
      PropertyChangedEventManager.AddListener(m_analyticsViewState, this, nameof(IAnalyticsViewState.CommentsFieldMode));
      PropertyChangedEventManager.AddListener(documentViewModel, this, nameof(ManuscriptViewModel.AnalysisComment));
      // Weak handler rather than listener: any change of CalculationInProgress goes to
      // CalculationChanged instead of ReceiveWeakEvent.
      PropertyChangedEventManager.AddHandler(manuscriptViewModel, CalculationChanged, nameof(ManuscriptViewModel.CalculationInProgress));
      // Both copy commands pass a null instruction; only CopySpecial supplies one from the dialog,
      // and it shares CanCopyDataSet as its enable check.
      this.CopyDataSet = new DelegateCommand<AnalysisViewModel>((AnalysisViewModel a) => ExecuteCopyDataSet(a, null), CanCopyDataSet);
      this.CopyLinkedDataSet = new DelegateCommand<AnalysisViewModel>((AnalysisViewModel a) => ExecuteCopyLinkedDataSet(a, null), CanCopyLinkedDataSet);
      this.CopySpecial = new DelegateCommand<AnalysisViewModel>(ExecuteCopySpecial, CanCopyDataSet);
      this.MakePrimaryPresentation = new DelegateCommand<AnalysisViewModel>(ExecuteMakePrimaryPresentation, CanMakePrimaryPresentation);

      
      this.DragSource = new PresentationDragSource(m_document, false);
      this.DropTarget = new AnalyticsNodeDropTarget(this.Output);

      // A normal, strong subscription, unlike the weak ones above; HandleDocumentChanged reacts to
      // header, path and file metadata changes.
      this.m_document.PropertyChanged += HandleDocumentChanged;

      // Paired with the decrement in the finalizer, so the counter tracks instances that have been
      // created and not yet finalized.
      GlobalCounters.AnalyticsDocumentViewModelIncrement();

      // Not awaited; faults of the task are passed to IgnoreExceptions together with the logger.
      GetLabelsSuggestions().IgnoreExceptions(logger);

      // Evaluated once here; a later change in account roles does not update this property.
      HasVariableFeature = m_accountRoleSource.HasAccess("FeatureAnalyticsVariables");
      
      this.DocumentLabels.CollectionChanged += OnDocumentLabelsChanged;
      

      // Waits on the load task's Result for the initial value, then subscribes so later saved
      // changes arrive through SettingsChanged.
      this.ChartAutoWarningEnabled = settingsRepository.Load<IAnalyticsSettings>().Result.ChartWarningEnabled;
      settingsRepository.Subscribe<IAnalyticsSettings>(SettingsChanged);
      view.Model = this;
    }

    ~AnalyticsDocumentViewModel() {
      GlobalCounters.AnalyticsDocumentViewModelDecrement();
    }

    /// <summary>
    /// The callback supplies a factory; invoking it yields the current settings, and assigning the
    /// generated property also raises ShowChartAutoWarning.
    /// </summary>
    private async Task SettingsChanged(Func<IAnalyticsSettings> func) {
      ChartAutoWarningEnabled = func().ChartWarningEnabled;
    }

    /// <summary>
    /// The generated command persists ChartWarningEnabled as false; ChartAutoWarningEnabled is not
    /// touched here and only changes through SettingsChanged.
    /// </summary>
    [RelayCommand]
    private void DisableChartWarning() {
      var settings = m_settingsRepository.Load<IAnalyticsSettings>().Result;
      settings.ChartWarningEnabled = false;
      m_settingsRepository.Save(settings).IgnoreExceptionsAndResult();
    }

    /// <summary>
    /// ShowChartAutoWarning reads the manuscript's state, so every CalculationInProgress change
    /// re-raises it regardless of the new value.
    /// </summary>
    private void CalculationChanged(object sender, PropertyChangedEventArgs e) {
      OnPropertyChanged(nameof(ShowChartAutoWarning));
    }

    private async Task GetLabelsSuggestions() {
      TaskUtilities.VerifyAccess();
      // ConfigureAwait(true) resumes on the captured context, so AddRange on the observable
      // collection runs on the same thread that VerifyAccess checked.
      var documentLabelSuggestions = await m_labelsProvider.GetDocumentLabelSuggestions(new DocumentLabelContext(this.m_document.Path)).ConfigureAwait(true);
      DocumentLabelsSuggestions.AddRange(documentLabelSuggestions);
    }

    private void OnDocumentLabelsChanged(object sender, NotifyCollectionChangedEventArgs eventArgs) {
      // Labels are only kept for AnalyticsDocument instances; a claimed flag means the change came
      // from UpdateDocumentLabels itself and must not be fed back.
      if (!(this.m_document is AnalyticsDocument) || m_labelsChangeFlag.IsClaimed)
        return;

      // The key ends with the collection action name, for example "Add" or "Remove".
      m_usageCounter.Increment("MainApp.AnalyticsActivity.DocumentLabels." + eventArgs.Action.ToString());

      // Passes a snapshot list so the diff in UpdateDocumentLabels does not iterate the collection
      // it modifies.
      UpdateDocumentLabels(DocumentLabels.ToList());
    }

    public bool LabelsIsReadOnly { get; }

    public bool IsEmbedded {
      get { return m_document.IsEmbedded; }
    }

    public IDropTarget DropTarget { get; }
    public IDropSource DragSource { get; }

    public ICommand CopyDataSet { get; }

    public ICommand CopyLinkedDataSet { get; }

    public ICommand CopySpecial { get; }

    public ICommand MakePrimaryPresentation { get; }

    public IDocument Document {
      get { return this.m_document; }
    }

    object IDocumentViewModel.View {
      get { return base.View; }
    }

    public IManuscriptViewModel Output { get; }

    public bool HasVariableFeature {
      get;
    }

    /// <summary>
    /// Non-file documents get DocumentHeaderInfo.Empty; otherwise a DocumentHeaderInfo is resolved
    /// from the document's resolver on every read and initialized with name, path and state.
    /// </summary>
    public DocumentHeaderInfo HeaderInfo {
      get {
        if (this.Document is not IFileDocument fileDocument) {
          return DocumentHeaderInfo.Empty;
        }

        return fileDocument.Resolver.Resolve<DocumentHeaderInfo>().Initialize(fileDocument.Name,
          fileDocument.Path, fileDocument.State);
      }
    }

    public IAnalyticsDocumentState State { get; }
    public IAnalyticsActivity Activity { get; }
    public ManuscriptViewModel ManuscriptViewModel { get; }
    public AnalysisTreeOperations AnalysisTreeOperations { get; }

    /// <summary>
    /// False only when the mode is Hide and the comment is blank; under Hide, a comment "x" still
    /// shows the area.
    /// </summary>
    public bool ShowCommentArea {
      get { return m_analyticsViewState.CommentsFieldMode != CommentsFieldMode.Hide || !String.IsNullOrWhiteSpace(this.Output.AnalysisComment); }
    }

    /// <summary>
    /// False under AlwaysShow and true under Automatic; under any other mode it is true only when
    /// the comment has non-whitespace text.
    /// </summary>
    public bool ShowCommentButton {
      get { return m_analyticsViewState.CommentsFieldMode != CommentsFieldMode.AlwaysShow && (m_analyticsViewState.CommentsFieldMode == CommentsFieldMode.Automatic || !String.IsNullOrWhiteSpace(this.Output.AnalysisComment)); }
    }

    public bool ShowCommentText {
      get {
        // The global mode AlwaysShow always wins; otherwise the local override decides, and
        // outside Hide a non-blank comment also shows the text.
        return m_analyticsViewState.CommentsFieldMode == CommentsFieldMode.AlwaysShow || m_commentsFieldMode == CommentsFieldMode.AlwaysShow ||
          (m_commentsFieldMode != CommentsFieldMode.Hide && !String.IsNullOrWhiteSpace(this.Output.AnalysisComment));
      }
      set {
        if (value == ShowCommentText)
          return;

        // The setter only changes the local override: true maps to AlwaysShow, false to Hide;
        // while the global mode is AlwaysShow, setting false still leaves the getter returning
        // true.
        m_commentsFieldMode = value ? CommentsFieldMode.AlwaysShow : CommentsFieldMode.Hide;
        OnPropertyChanged(nameof(ShowCommentText));
      }
    }

    /// <summary>
    /// Local override of the comments mode; ReceiveWeakEvent overwrites it with the global mode
    /// each time that mode changes.
    /// </summary>
    private CommentsFieldMode m_commentsFieldMode;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(ShowChartAutoWarning))]
    private bool chartAutoWarningEnabled;

    /// <summary>
    /// Both must hold: the user has not disabled the warning and the manuscript reports that new
    /// series will be included automatically.
    /// </summary>
    public bool ShowChartAutoWarning => ChartAutoWarningEnabled && ManuscriptViewModel.WillIncludeNewSeriesAutomatically();

    public IReadOnlyCollection<ZallaRen.WpfClient.Modules.Binder.ViewModels.BinderWindowViewModel> Binders {
      // Embedded documents expose no binder list.
      get { return IsEmbedded ? null : m_binderController.Binders; }
    }

    public void AddExpressions(IEnumerable<IEntityIdentifier> expressions) {
      // Logs the preferred name of each identifier, joined by commas.
      m_logger.LogDebug($"AddExpressions '{string.Join(", ", expressions.Select(id => id.PreferredName()))}'.");

      var p = new AddExpressionsPayload(expressions);
      // Subscribers can set Handled on the payload to take over the operation; in that case
      // nothing is added here.
      this.m_eventAggregator.GetEvent<AddExpressionsEvent>().Publish(p);
      if (p.Handled) {
        return;
      }

      // Commit is reached only when AddExpressions returns normally; on an exception the using
      // block disposes the transaction uncommitted.
      using (var transaction = new ManuscriptViewModelUndoTransaction(this.Output, "Adding expressions")) {
        this.Output.AddExpressions(expressions, false);
        transaction.Commit();
      }
    }

    public void CreateChildLists(IList<ListProperties> lists) {
      // An empty list returns before logging, the transaction and the usage count.
      if (lists.Count == 0)
        return;

      m_logger.LogDebug($"Create child lists for: '{string.Join(", ", lists.Select(l => l.Name))}'.");

      // Output is cast to IStyleSheetTarget to open the undo transaction.
      using (var transaction = ((IStyleSheetTarget) this.Output).BeginUndoTransaction("Adding lists")) {
        this.Output.CreateChildLists(lists);
        transaction.Commit();

        // Selecting the tree root and switching the tab happen after Commit, still inside the
        // using block; the tab change only applies when the active presentation is a
        // SeriesListViewProperties.
        this.Output.SelectedAnalysisId = this.Output.AnalysisTreeRoot.AnalysisId.Value;
        var presentationViewModel = this.Output.ActivePresentationViewModel as SeriesListViewProperties;
        if (presentationViewModel != null)
          presentationViewModel.SelectedTabIndex = 5;

        m_usageCounter.Increment("MainApp.AnalyticsActivity.CreateChildList");
      }
    }

    private bool CanCopyLinkedDataSet([CanBeNull] AnalysisViewModel analysis) {
      if (!(this.Document is IFileDocument document))
        return false;

      // A linked copy additionally needs a file document with a non-null path, because that path
      // becomes the store's source.
      return CanCopyDataSet(analysis) && document.Path != null;
    }

    /// <summary>
    /// At least one of TimeSeries, OrdinalSeries or Matrix must be present. A null analysis or
    /// missing AnalysisInformation disables the command.
    /// </summary>
    private static bool CanCopyDataSet([CanBeNull] AnalysisViewModel analysis) {
      // The mask keeps only the three series kinds; for example a capabilities value of Matrix
      // alone gives a non-None result, so the command is enabled.
      return analysis?.AnalysisInformation != null &&
        (analysis.CalculateOutputCapabilities() & (AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries | AnalysisDataCapabilities.Matrix)) != AnalysisDataCapabilities.None;
    }



    private static bool CanMakePrimaryPresentation([CanBeNull] AnalysisViewModel analysis) {
      // Only presentations that are not already primary can be promoted.
      return analysis != null && analysis.IsPresentations && !analysis.IsPrimaryPresentation;
    }

    private void ExecuteCopyLinkedDataSet([CanBeNull] AnalysisViewModel analysis, CopySpecialInstruction instruction = null) {
      try {
        if (!(this.Document is IFileDocument document))
          return;

        // Unsaved changes need the user's consent: only the "save" result continues, after a
        // synchronous Save; Cancel returns a null string and ends the command.
        if (document.IsDocumentDirty) {
          var result = this.m_document.Resolver.Resolve<IMessageBoxFacade>()
                                           .ShowDialog("There are unsaved changes in this document.\nTo copy as linked data set, the document needs to be saved.", "Quanovel",  new[] {
                                               ("_Save and copy", "save"),
                                               ("Cancel", (string) null),
                                           }, "save", null, TaskDialogIcon.Warning);
          if (result != "save")
            return;

          document.Save();
        }

        var calculationResult = Output.GetCalculationResult(analysis.AnalysisId.Value);
        // The display-only check comes after a possible save, so the document may already be saved
        // when copying is refused.
        if (CalculationResultContainsDisplayOnlyData(calculationResult)) {
          m_messageBoxFacade.ShowDialog("The analysis contains display-only data and cannot be copied as data set.",
                                        "Quanovel", new[] { ("OK", (string) null) }, "ok", null, TaskDialogIcon.Information);
          return;
        }

        if (calculationResult != null) {
          // The store definition comes from the IManuscriptViewModel resolved through the
          // document's resolver, then is marked linked and pointed at the document path.
          var store = this.m_document.Resolver.Resolve<IManuscriptViewModel>().CreateDocumentDataStoreDefinition(analysis, instruction);
          store.IsLinked = true;
          store.SourceDocumentMri = document.Path;
          store.DocumentName = EmbeddedDataStoreDataObject.GetDocumentName(this.m_document);

          var capabilities = analysis.CalculateOutputCapabilities();
          if ((capabilities & (AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries)) != 0) {
            // Ordinal only when OrdinalSeries is set without TimeSeries: OrdinalSeries alone gives
            // ordinal, TimeSeries|OrdinalSeries picks TimeSeries.
            var ordinal = (capabilities & (AnalysisDataCapabilities.OrdinalSeries | AnalysisDataCapabilities.TimeSeries)) == AnalysisDataCapabilities.OrdinalSeries;
            store.OutputSeriesType = ordinal ? AnalysisDataCapabilities.OrdinalSeries : AnalysisDataCapabilities.TimeSeries;
            // One enabled channel setting is added per channel result of the chosen series kind.
            foreach (var channelCalculationResult in ordinal ? calculationResult.OrdinalSeries.ChannelCalculationResults : calculationResult.TimeSeries.ChannelCalculationResults)
              store.ChannelSettings.Add(new ChannelSetting(channelCalculationResult.Id, true, 0, false));
          }
          else if ((capabilities & AnalysisDataCapabilities.Matrix) != 0) {
            store.OutputSeriesType = AnalysisDataCapabilities.Matrix;
          }
          else {
            // Without series or matrix output nothing reaches the clipboard.
            return;
          }

          ClipboardUtilities.SetClipboardDataObject(new EmbeddedDataStoreDataObject(store, m_logger), m_errorSink);
        }
      }
      catch (Exception ex) {
        // Any exception in the steps above, including the save and the dialog, goes to the error
        // sink instead of propagating.
        m_errorSink.ReportError(ex);
      }
    }

    private void ExecuteCopyDataSet([CanBeNull] AnalysisViewModel analysis, CopySpecialInstruction instruction = null) {
      

      if (analysis == null)
        return;

      var capabilities = analysis.CalculateOutputCapabilities();

      // A missing calculation result ends the command before a temporary document is created.
      var calculationResult = Output.GetCalculationResult(analysis.AnalysisId.Value);
      if (calculationResult == null)
        return;

      IDocumentDataStoreDefinition store;

      // A temporary AnalyticsDocument receives a copy of this document's data model; it is
      // disposed when the block ends, after the store definition has been taken from it.
      using (var document = m_document.Resolver.Resolve<IDocumentFactory>().Create<AnalyticsDocument>()) {
        var dataModel = this.m_document.Resolver.Resolve<ManuscriptDataModel>();
        var newManuscriptDataModel = document.Resolver.Resolve<ManuscriptDataModel>();
        CancellationTokenSource cts = new();

        async Task PrepareDocument(CancellationToken token) {
          TaskUtilities.VerifyAccess();
          // Copies without the template, then recalculates with AnnounceAll so the copy has
          // results; ConfigureAwait(true) keeps both steps on the captured context.
          await dataModel.CopyToWithoutTemplate(newManuscriptDataModel, false, true, null, null, token).ConfigureAwait(true);
          await newManuscriptDataModel.CalculateAsync(new CalculationContext() { CalculationType = CalculationKind.AnnounceAll }, token).ConfigureAwait(true);
        }

        m_progressTracker.ShowProgressTracker(PrepareDocument(cts.Token), cts, "Preparing document");
        // Only cancellation is checked afterwards; a requested cancel ends the command before any
        // store is built.
        if (cts.IsCancellationRequested)
          return;
        store = document.Resolver.Resolve<IManuscriptViewModel>().CreateDocumentDataStoreDefinition(analysis, instruction);
      }

      // Uses the result from this document, not the copy, and runs after the preparation work has
      // been done.
      if (CalculationResultContainsDisplayOnlyData(calculationResult)) {
        m_messageBoxFacade.ShowDialog("The analysis contains display-only data and cannot be copied as data set.",
                                      "Quanovel", new[] { ("OK", (string) null) }, "ok", null, TaskDialogIcon.Information);
        return;
      }

      store.DocumentName = EmbeddedDataStoreDataObject.GetDocumentName(this.m_document);

      // Same series selection as in the linked copy: ordinal only when OrdinalSeries is set
      // without TimeSeries, with one channel setting per channel result.
      if ((capabilities & (AnalysisDataCapabilities.TimeSeries | AnalysisDataCapabilities.OrdinalSeries)) != 0) {
        var ordinal = (capabilities & (AnalysisDataCapabilities.OrdinalSeries | AnalysisDataCapabilities.TimeSeries)) == AnalysisDataCapabilities.OrdinalSeries;
        store.OutputSeriesType = ordinal ? AnalysisDataCapabilities.OrdinalSeries : AnalysisDataCapabilities.TimeSeries;
        foreach (var channelCalculationResult in ordinal ? calculationResult.OrdinalSeries.ChannelCalculationResults : calculationResult.TimeSeries.ChannelCalculationResults)
          store.ChannelSettings.Add(new ChannelSetting(channelCalculationResult.Id, true, 0, false));
      }
      else if ((capabilities & AnalysisDataCapabilities.Matrix) != 0) {
        store.OutputSeriesType = AnalysisDataCapabilities.Matrix;
      }
      else {
        return;
      }

      ClipboardUtilities.SetClipboardDataObject(new EmbeddedDataStoreDataObject(store, m_logger), m_errorSink);
    }


    private bool CalculationResultContainsDisplayOnlyData(FullReadOnlyCalculationResult result) {
      // A null result counts as copyable; otherwise one channel result whose first
      // TalrotroDisableCopy value is true blocks the copy.
      return result != null && result.AllChannelCalculationResults.Any(a => a.MetaAttributes.TryGetFirstValue(WellKnownAttributeNames.TalrotroDisableCopy, out bool disableCopy) && disableCopy);
    }

    private void ExecuteCopySpecial([CanBeNull] AnalysisViewModel analysis) {
      var calculationResult = Output.GetCalculationResult(analysis.AnalysisId.Value);
      if (calculationResult == null)
        return;

      // The dialog receives the document path and the two global-state flags, which it may use to
      // limit the offered options.
      var instruction = m_copySpecialController.Show(this.m_document.Path, calculationResult.GlobalState.TalrotroDisableCopy, calculationResult.GlobalState.ContainsDisplayOnlyData);
      
      // The property patterns also reject a null instruction: both flags give a linked copy,
      // AsDataSet alone a plain copy, anything else does nothing.
      if (instruction is { AsDataSet: true, AsLinkedDataSet: true }) {
        ExecuteCopyLinkedDataSet(analysis, instruction);
      }
      else if (instruction is { AsDataSet: true }) {
        ExecuteCopyDataSet(analysis, instruction);
      }
    }

    private void ExecuteMakePrimaryPresentation(AnalysisViewModel target) {
      if (target == null)
        return;

      // Setting the flag is the whole operation here; the enable check has already excluded
      // non-presentations and the current primary.
      target.IsPrimaryPresentation = true;
    }

    private void HandleDocumentChanged(object sender, PropertyChangedEventArgs e) {
      // Name, state and change-state updates only affect the header.
      if (e.PropertyName == nameof(IUpdatableFileDocument.DocumentChangeState) ||
          e.PropertyName == nameof(IFileDocument.Name) ||
          e.PropertyName == nameof(IFileDocument.State)) {
        OnPropertyChanged(nameof(this.HeaderInfo));
      }
      // A new path changes the label context, so suggestions are requested again and the header is
      // refreshed.
      if (e.PropertyName == nameof(IFileDocument.Path)) {
        GetLabelsSuggestions().IgnoreExceptions(m_logger);
        OnPropertyChanged(nameof(this.HeaderInfo));
      }
      if (e.PropertyName == nameof(IDocumentWithFileMeta.FileMeta)) {
        // A null FileMeta or null Keywords becomes an empty list, which removes every current
        // label.
        var labels = ((IDocumentWithFileMeta) sender).FileMeta?.Keywords ?? Array.Empty<string>();
        UpdateDocumentLabels(labels.ToList());
      }
    }

    private void UpdateDocumentLabels(List<string> changeingLabels) {
      // Returns at once while a previous update still holds the flag, which stops the
      // CollectionChanged echo from recursing.
      if (m_labelsChangeFlag.IsClaimed)
        return;

      using (m_labelsChangeFlag.Claim()) {
        // Diff update: labels missing from DocumentLabels are appended, labels absent from the
        // input are removed; current [a, b] with input [b, c] becomes [b, c], keeping b in place.
        var newLabels =  changeingLabels.Where(item => true).Where(item =>
          !DocumentLabels.Contains(item)).ToList();
        DocumentLabels.Where(item => true).Where(item =>
        !changeingLabels.Contains(item)).ToList().ForEach(l => DocumentLabels.Remove(l));

        DocumentLabels.AddRange(newLabels);

        ((AnalyticsDocument) m_document).ExecuteOnDocumentLabelsChanged(DocumentLabels.ToList());
      }
    }

    bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
      // Returns true only for the two watched properties; anything else reports the event as not
      // handled.
      if (managerType == typeof(PropertyChangedEventManager)) {
        var args = (PropertyChangedEventArgs) e;
        var isCommentsFieldMode = args.PropertyName == nameof(IAnalyticsViewState.CommentsFieldMode);
        if (isCommentsFieldMode)
          m_commentsFieldMode = m_analyticsViewState.CommentsFieldMode;
        if (isCommentsFieldMode || args.PropertyName == nameof(ManuscriptViewModel.AnalysisComment)) {
          OnPropertyChanged(nameof(ShowCommentArea));
          OnPropertyChanged(nameof(ShowCommentText));
          OnPropertyChanged(nameof(ShowCommentButton));
          return true;
        }
      }

      return false;
    }

    [ObservableProperty]
    private AnalysisViewModel selectedAnalysis;
    
    partial void OnSelectedAnalysisChanged(AnalysisViewModel value) {
      // A null selection is looked up as Guid.Empty, so the hint is set only when that id is in
      // DisproportionateBarCharts.
      Output.BarChartHint = Output.DisproportionateBarCharts.Contains(value?.AnalysisId ?? Guid.Empty);
    }
  }
}
