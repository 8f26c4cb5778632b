/*
 * Edits a template made of a binder (pages and channels in BinderViewProperties) and a manuscript
 * data model, and passes calculation, dirty state and undo/redo through to them. Open reads the
 * template file and its stored group, loads the binder, then loads the binder's first embedded
 * document into the manuscript. Saving walks the channel tree with a private visitor to collect
 * template XML from the presentations it finds, writes the binder and those documents to storage
 * with the group as metadata, and publishes a save event. ShowBinder decides whether command bars
 * and the child command target come from the binder selection or from the active presentation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using Prism.Events;
using Unity;
using ICommandBarSource = ZallaRen.WpfClient.Infrastructure.ICommandBarSource;

namespace Belnetor.MainApp.Modules.MyTemplatesActivity;

public sealed partial class MyTemplateDocument :
    DocumentBase,
    ICalculationTarget,
    IFileDocument,
    ICommandBarSource
{
    /// <summary>
    /// Returned by DocumentType.
    /// </summary>
    public const string DocumentTypeName = "MyTemplateDocument";

    private readonly BinderSelectionViewModel m_selection;
    private readonly ICommandBarService m_commandBarService;
    private readonly IUndoManager m_undoManager;
    private readonly IMessageBoxFacade m_messageBox;
    private readonly IStorageRepository m_storage;
    private readonly IModalDialogHost m_dialogHost;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IErrorSink m_errorSink;
    private readonly IEventAggregator m_eventAggregator;

    /// <summary>
    /// Subscribes to view and data events and registers the command handlers. The dirty handler is
    /// shared by three events, so document dirtiness follows both the manuscript and the binder.
    /// </summary>
    public MyTemplateDocument(
        IUnityContainer container,
        BinderViewModel binderViewModel,
        BinderViewProperties properties,
        ManuscriptDataModel manuscriptDataModel,
        BinderSelectionViewModel selection,
        IManuscriptViewModel manuscriptViewModel,
        ICommandBarService commandBarService,
        IUndoManager undoManager,
        IEventAggregator eventAggregator,
        IMessageBoxFacade messageBox,
        IStorageRepository storage,
        IModalDialogHost dialogHost,
        IProgressTrackerController progressTracker,
        IErrorSink errorSink)
        : base(container)
    {
        m_undoManager = undoManager;
        m_messageBox = messageBox;
        m_storage = storage;
        m_dialogHost = dialogHost;
        m_progressTracker = progressTracker;
        m_errorSink = errorSink;
        m_eventAggregator = eventAggregator;

        BinderViewModel = binderViewModel;
        Properties = properties;
        ManuscriptData = manuscriptDataModel;
        m_selection = selection;

        ManuscriptView = manuscriptViewModel;

        m_commandBarService = commandBarService;

        ManuscriptView.ShowPresentationPropertiesCommandBar = true;

        ManuscriptView.PropertyChanged += HandleManuscriptViewPropertyChanged;

        ManuscriptData.CalculationDirtyChanged += HandleCalculationDirtyChanged;
        ManuscriptData.PendingCalculationDirtyChanged += HandlePendingCalculationDirtyChanged;

        ManuscriptData.IsManuscriptDirtyChanged += HandleIsDocumentDirtyChanged;
        // The analysis tree event reuses the dirty handler, but that handler reads only
        // IsManuscriptDirty and IsDataDirty, so IsDocumentDirty changes here only if one of those
        // flags has changed.
        ManuscriptData.AnalysisTreeChanged += HandleIsDocumentDirtyChanged;
        BinderViewModel.IsDataDirtyChanged += HandleIsDocumentDirtyChanged;

        // EditBentoLayout is registered without a can-execute check; it returns early itself when
        // there is no active page.
        AddHandler(ApplicationCommands.Undo, ExecuteUndo, CanExecuteUndo);
        AddHandler(ApplicationCommands.Redo, ExecuteRedo, CanExecuteRedo);
        AddHandler(CommonCommands.AddToPresentation, ExecuteAddToPresentation, CanExecuteAddToPresentation);
        AddHandler(CommonCommands.EditBentoLayout, EditBentoLayout);
    }

    /// <summary>
    /// Generates the Group property. The default is replaced by Open from file metadata and by the
    /// SaveAs dialog, and it is written into the metadata on every save.
    /// </summary>
    [ObservableProperty]
    private string group = "Presentation";

    /// <summary>
    /// When true, CommandBars and ChildCommandTarget use the binder selection; when false, they use
    /// the active presentation.
    /// </summary>
    [ObservableProperty]
    private bool showBinder = true;

    /// <summary>
    /// Returns null when the binder is shown, when the selected analysis has no calculation result,
    /// or when the presentation is busy during calculation and the result is not yet calculated.
    /// Otherwise it returns the active presentation if it is a command target.
    /// </summary>
    protected override ICommandTarget ChildCommandTarget
    {
        get
        {
            if (ShowBinder)
            {
                return null;
            }

            var analysis = ManuscriptView.GetCalculationResult(ManuscriptView.SelectedAnalysisId);
            if (analysis is null)
            {
                return null;
            }
            // The "== true" treats a missing presentation as not busy; the cast below then yields
            // null anyway.
            if (ManuscriptView.ActivePresentationViewModel?.IsBusyDuringCalculate == true && !analysis.IsCalculated)
            {
                return null;
            }

            return ManuscriptView.ActivePresentationViewModel as ICommandTarget;
        }
    }

    /// <summary>
    /// CommandBars depends on the active presentation, so the command bar service is told to
    /// refresh when that changes.
    /// </summary>
    private void HandleManuscriptViewPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ManuscriptView.ActivePresentationViewModel))
        {
            m_commandBarService.NotifyRefresh(false);
        }
    }

    private void HandleIsDocumentDirtyChanged(object sender, EventArgs e)
    {
        // Either source marks the document dirty: a clean manuscript with dirty binder data gives
        // true, and only both clean gives false.
        IsDocumentDirty = ManuscriptData.IsManuscriptDirty || BinderViewModel.IsDataDirty;
    }

    private bool CanExecuteAddToPresentation(object target)
    {
        // A command parameter that is an AnalysisViewModel takes priority; otherwise the currently
        // selected analysis is used.
        var analysis = target as AnalysisViewModel ?? ManuscriptView.GetAnalysisViewModel(ManuscriptView.SelectedAnalysisId);
        if (analysis is null)
        {
            return false;
        }

        // A bit test: other capability flags are ignored, and only the Presentation bit must be
        // set.
        var oc = analysis.CalculateOutputCapabilities();
        // Only an analysis that outputs a presentation can be added to one.
        return (oc & AnalysisDataCapabilities.Presentation) == AnalysisDataCapabilities.Presentation;
    }

    private void ExecuteAddToPresentation(object target)
    {
        TaskUtilities.VerifyAccess();
        try
        {
            // Guid.Empty means no parameter analysis and no selection, in which case nothing is
            // added.
            var analysisId = (target as AnalysisViewModel)?.AnalysisId ?? ManuscriptView.SelectedAnalysisId;

            if (analysisId != Guid.Empty)
            {
                using IDocumentReference docRef = Share();
                var chartViewDocument = docRef.FileDocument;
                // The name falls back from the analysis description to its display name, then to
                // the literal "Presentation".
                var description = ManuscriptView.GetAnalysisDescription(analysisId)
                    ?? ManuscriptView.GetAnalysisInformation(analysisId)?.DisplayName
                    ?? "Presentation";

                // The new page goes at the end: with 3 existing channels it gets Index 3. It holds
                // one presentation channel at Index 0 that points at the shared document and this
                // analysis id. Page and channel each get a fresh channel id.
                var page = new PageViewProperties(Properties, Properties.DefaultsView.PageView)
                {
                    Name = description,
                    AnalysisChannelId = Manuscript.CreateChannelId(),
                    Index = Properties.Channels.Count
                };
                page.Channels.Add(
                    new PresentationViewProperties(Properties)
                    {
                        Name = description,
                        AnalysisChannelId = Manuscript.CreateChannelId(),
                        ActualDocumentPath = chartViewDocument.Path,
                        PresentationId = analysisId,
                        Document = chartViewDocument,
                        DocumentInstanceId = chartViewDocument.Id,
                        Index = 0
                    });
                Properties.Channels.Add(page);
            }
        }
        catch (Exception ex)
        {
            // Errors are reported and not rethrown, so a failed add leaves the command handler
            // returning normally.
            m_errorSink.ReportError(ex, "Error adding to presentation");
        }
    }

    private bool CanExecuteRedo(object arg)
    {
        return m_undoManager.HasRedoUnits;
    }

    private void ExecuteRedo(object obj)
    {
        // Redoes to the first entry of Redoable; if that list is empty nothing happens.
        var firstOrDefault = m_undoManager.Redoable.FirstOrDefault();
        if (firstOrDefault != null) m_undoManager.RedoTo(firstOrDefault);
    }

    private bool CanExecuteUndo(object arg)
    {
        return m_undoManager.HasUndoUnits;
    }

    private void ExecuteUndo(object obj)
    {
        // Undoes to the first entry of Undoable; if that list is empty nothing happens.
        var firstOrDefault = m_undoManager.Undoable.FirstOrDefault();
        if (firstOrDefault != null) m_undoManager.UndoTo(firstOrDefault);
    }

    public ManuscriptDataModel ManuscriptData { get; }
    public IManuscriptViewModel ManuscriptView { get; }

    /// <summary>
    /// These ICalculationTarget members read straight from the manuscript data model.
    /// </summary>
    public bool IsCalculationDirty => ManuscriptData.IsCalculationDirty;
    public bool HasPendingCalculationDirty => ManuscriptData.HasPendingCalculationDirty;
    public event EventHandler IsCalculationDirtyChanged;
    public event EventHandler HasPendingCalculationDirtyChanged;
    public bool IsCalculating => ManuscriptData.IsCalculating;

    // ReSharper disable once CodeAnnotations
    public event AsyncCompletedEventHandler CalculationsCompleted
    {
        add { }
        remove { }
    }

    /// <summary>
    /// Changes are ignored while the document is in the Default state. Otherwise a manuscript error
    /// moves the document to Error, and listeners are notified in both cases.
    /// </summary>
    private void HandleCalculationDirtyChanged(object sender, EventArgs e)
    {
        if (State == DocumentState.Default)
        {
            return;
        }

        if (ManuscriptData.IsError)
        {
            State = DocumentState.Error;
            ErrorMessage = "Unrecoverable error while calculating document";
        }

        NotifyCalculationDirtyChanged();
    }

    private void NotifyCalculationDirtyChanged()
    {
        IsCalculationDirtyChanged?.Invoke(this, EventArgs.Empty);
    }

    private void HandlePendingCalculationDirtyChanged(object sender, EventArgs e)
    {
        // Forwards the manuscript's event arguments unchanged, unlike the calculation-dirty event,
        // which sends EventArgs.Empty.
        HasPendingCalculationDirtyChanged?.Invoke(this, e);
    }

    public void CancelCalculation()
    {
        ManuscriptData.CancelCalculation();
    }

    /// <summary>
    /// A null cache preference is passed through into the CalculationContext as it is.
    /// </summary>
    public Task CalculateWithPriorityAsync(CachePreference? cachePreference, CancellationToken cancellationToken)
    {
        return ManuscriptData.CalculateAsync(new CalculationContext(cachePreference), cancellationToken);
    }

    /// <summary>
    /// A document that has never been saved has a null Path, so this matches only a null argument.
    /// </summary>
    public bool IsLoadedFromPath(Mri path) => Path == path;

    /// <summary>
    /// Returns false while Path is null, before IsParentOfOrSame is called.
    /// </summary>
    public bool IsLoadedFromDirectoryOrSubDirectory(Mri directoryPath) =>
        Path is not null && directoryPath.IsParentOfOrSame(Path);

    /// <summary>
    /// Runs in this order: verify the thread, read and parse the file, set Name and Path, read the
    /// group from metadata, open the binder, load the manuscript, add expressions, apply the style
    /// sheet, clear dirty flags. The awaits use ConfigureAwait(true) so the later view-model steps
    /// continue on the calling context.
    /// </summary>
    public async Task Open(Mri path, CancellationToken cancellationToken)
    {
        TaskUtilities.VerifyAccess();

        DownloadData<Stream> downloadData = await m_storage.ReadFile(path, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(true);
        var element = XDocument.Load(downloadData.Data);
        
        Name = path.FileNameWithoutExtension;
        Path = path;

        // Metadata is requested for a one-element path list, and the single result is taken.
        FileMetadata metadata = await m_storage.LoadMetadata([path], CachePreference.DownloadIfExpired).First().ConfigureAwait(true);
        Group = metadata.TemplateFileMeta.Group;
        
        // The manuscript XML is the binder's first embedded document; its key is discarded.
        BinderViewModel.Open(element);
        (_, XElement modelElement) = BinderViewModel.EmbeddedDocuments.First();

        ManuscriptDataModel.ManuscriptLoadData loadData = Resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
        loadData.LoadFromXml(modelElement);
        ManuscriptData.LoadFromData(loadData);
        // After loading, a fixed expression list is appended to the template.
        ManuscriptData.AddExpressionsToTemplate(
            ["usgdp"],
            AddOption.Append);

        await ManuscriptView.ApplyDefaultStyleSheet().ConfigureAwait(true);
        
        // Cleared last, so the changes made while loading do not leave the document dirty.
        ClearDirty();
    }

    public void BeforeSave()
    {
    }

    /// <summary>
    /// Reads a template written by <see cref="Store"/> (the auto-recovery copy): the binder, and
    /// its first embedded document as the manuscript.
    /// </summary>
    public Task Load(Stream stream, CancellationToken cancellationToken)
    {
        // Unlike Open, this sets no name, path or group, adds no expressions, applies no style
        // sheet and clears no dirty flags.
        BinderViewModel.Open(XDocument.Load(stream));
        (_, XElement modelElement) = BinderViewModel.EmbeddedDocuments.First();
        ManuscriptDataModel.ManuscriptLoadData loadData = Resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
        loadData.LoadFromXml(modelElement);
        ManuscriptData.LoadFromData(loadData);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Writes the template as a save does, without its file metadata.
    /// </summary>
    public Task Store(Stream stream, bool resetDirty, bool catchAndReportCalculationErrors, bool? embedInHouseSeries, CancellationToken cancellationToken = default)
    {
        // Writes the same binder and presentation XML as InternalSaveAs, but into the caller's
        // stream, with no metadata and no save event.
        var dataVisitor = new DocumentDataVisitor();
        Properties.Channels.Accept(dataVisitor);
        BinderViewModel.Save(stream, new Dictionary<string, Mri>(), [], [], dataVisitor.Documents);
        // Dirty flags are cleared only when the caller asks for it.
        if (resetDirty)
        {
            ClearDirty();
        }

        return Task.CompletedTask;
    }

    public CancelResult Reload(bool createUndoAction)
    {
        return CancelResult.Ok;
    }

    /// <summary>
    /// An invalid template returns Cancel, and a document with no path goes through SaveAs.
    /// Otherwise it writes to the current path. Dirty flags are cleared only after the tracked
    /// write returns, and any exception gives Cancel.
    /// </summary>
    public CancelResult Save()
    {
        try
        {
            if (!CheckCanSave())
            {
                return CancelResult.Cancel;
            }
            if (Path == null)
            {
                return SaveAs();
            }

            m_progressTracker.Await(InternalSaveAs(), null, "Saving document...");
            ClearDirty();
            return CancelResult.Ok;
        }
        catch (Exception ex)
        {
            m_errorSink.ReportError(ex, "Failed to save template document");
            return CancelResult.Cancel;
        }
    }

    /// <summary>
    /// Resets both dirty sources; IsDocumentDirty is recomputed by the handler when their change
    /// events fire.
    /// </summary>
    private void ClearDirty()
    {
        ManuscriptData.IsManuscriptDirty = false;
        BinderViewModel.IsDataDirty = false;
    }

    public CancelResult SaveAs()
    {
        if (!CheckCanSave())
        {
            return CancelResult.Cancel;
        }

        // The dialog starts with the current name and group.
        var dialogViewModel = Resolver.Resolve<TemplateStoreViewModel>(TemplateStoreMode.Save);
        dialogViewModel.NewFileName = Name;
        dialogViewModel.Group = Group;
        // Precedence is (!result) ?? true: a null result gives true and cancels, false gives true
        // and cancels, and only true continues.
        if (!m_dialogHost.ShowDialog(dialogViewModel) ?? true)
        {
            return CancelResult.Cancel;
        }

        Name = dialogViewModel.Path.FileNameWithoutExtension;
        Path = dialogViewModel.Path;
        Group = dialogViewModel.Group;

        // Name, Path and Group are already updated at this point, so a failed write leaves the
        // document pointing at the new path while still dirty, and Cancel is returned.
        try
        {
            m_progressTracker.Await(InternalSaveAs(), null, "Saving document...");
            ClearDirty();
        }
        catch (Exception ex)
        {
            m_errorSink.ReportError(ex, "Failed to save template document");
            return CancelResult.Cancel;
        }

        return CancelResult.Ok;
    }

    /// <summary>
    /// Checks two conditions in order and shows a message box for the first one that fails: the
    /// manuscript must be a valid template, and the channels must yield at least one presentation
    /// document.
    /// </summary>
    private bool CheckCanSave()
    {
        switch (ManuscriptData.IsValidTemplate())
        {
            case false:
                m_messageBox.ShowDialog(
                    "Cannot save template without a list",
                    "Failed to save template",
                    MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
                return false;
        }

        var dataVisitor = new DocumentDataVisitor();
        Properties.Channels.Accept(dataVisitor);
        // Uses the same visitor as the save, so a template whose channels give no collectable
        // presentation XML is refused.
        if (dataVisitor.Documents.Count == 0)
        {
            m_messageBox.ShowDialog(
                "Cannot save template without any charts in the presentation part",
                "Failed to save template",
                MessageBoxButton.OK,
                MessageBoxImage.Exclamation);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Internal method for save as.  This method may block for an extended period of time so should be executed
    /// within the Documents thread and run through the progress tracker.
    /// </summary>
    private async Task InternalSaveAs()
    {
        TaskUtilities.VerifyAccess();

        // Save routes a null path to SaveAs, so reaching this with no Path is treated as a
        // programming error.
        if (Path == null)
        {
            throw new InvalidOperationException($"{nameof(Path)} must be set when saving template document.");
        }

        var dataVisitor = new DocumentDataVisitor();
        Properties.Channels.Accept(dataVisitor);

        // GetBuffer returns the stream's internal array, which can be longer than the data
        // written, so the length is passed separately and only the written bytes are stored.
        using var stream = new MemoryStream();
        BinderViewModel.Save(stream, new Dictionary<string, Mri>(), [], [], dataVisitor.Documents);

        FileMetadata metadata = new()
        {
            TemplateFileMeta = new TemplateFileMeta(Group, Path.FileNameWithoutExtension)
        };

        // ConfigureAwait(false) means the publish below may run on a thread-pool thread, not the
        // thread checked by VerifyAccess.
        await m_storage.WriteFile(Path, stream.GetBuffer(), (int)stream.Length, metadata).ConfigureAwait(false);
        // Published only after the write completes; a failed write throws first and no event is
        // sent.
        m_eventAggregator.GetEvent<SaveTemplateEvent>().Publish(this);
    }

    public override string DocumentType => DocumentTypeName;

    public BinderViewModel BinderViewModel { get; }
    public BinderViewProperties Properties { get; }

    public bool HasSource { get; }

    public Mri Path { get; private set; }

    public bool IsEmbedded { get; set; }

    public Func<IFileDocument, CancelResult> SaveRequestAction { get; set; }
    public Func<IFileDocument, CloseMode, CancelResult> CloseRequestAction { get; set; }
    public Action<IDocument> ClosedRequestAction { get; set; }

    /// <summary>
    /// Builds new wrapper objects on each read. With the binder hidden, the active presentation's
    /// bars are wrapped with the manuscript view, or an empty list is returned if it offers none;
    /// otherwise the binder selection's bars are wrapped.
    /// </summary>
    public IReadOnlyList<ICommandBar> CommandBars
    {
        get
        {
            if (!ShowBinder)
            {
                return (ManuscriptView.ActivePresentationViewModel as ICommandBarSource)?
                    .CommandBars
                    .Select(b => new CommandBarViewModel(b, ManuscriptView))
                    .ToList<ICommandBar>() ?? [];
            }

            return m_selection.CommandBars
                .Select(b => new CommandBarViewModel(b))
                .ToList<ICommandBar>();
        }
    }

    /// <summary>
    /// Returns with no active page. The dialog starts from the page's current layout, and only a
    /// true result replaces it, inside an undo transaction that is committed after the folders are
    /// rearranged.
    /// </summary>
    public void EditBentoLayout(object target)
    {
        if (m_selection.ActivePage is not { } page)
        {
            return;
        }

        EditBentoLayoutDialogViewModel model = Resolver.Resolve<EditBentoLayoutDialogViewModel>(page.BentoLayout);
        if (m_dialogHost.ShowDialog(model) ?? false)
        {
            using (var bento = new ManuscriptViewModelUndoTransaction(BinderViewModel, "Update bento layout"))
            {
                // Box ids come from position as four hex digits: box 10 becomes "000a" and box 255
                // "00ff", so an id follows the box's place in the dialog list.
                var boxes = model.Boxes.Select((b, i) => new BentoBoxProperties()
                {
                    Id = i.ToString("x4"),
                    Row = b.Row,
                    Column = b.Column,
                    RowSpan = b.RowSpan,
                    ColumnSpan = b.ColumnSpan
                });

                page.BentoLayout = new BentoLayoutProperties(model.Rows, model.Columns, boxes);
                Properties.ArrangeAutomaticFolders();
                bento.Commit();
            }
        }
    }

    /// <summary>
    /// Maps each DocumentInstanceId to template XML. A presentation with a null id throws, and a
    /// repeated id keeps its first entry. Only presentation views whose DocumentBase is a
    /// MyTemplateDocument add an entry; other presentations add nothing.
    /// </summary>
    private sealed class DocumentDataVisitor : ItemPropertiesVisitor
    {
        public Dictionary<string, XElement> Documents { get; } = new();

        public override void Visit(PresentationProperties presentation)
        {
            if (Documents.ContainsKey(presentation.DocumentInstanceId ??
                                      throw new InvalidOperationException(
                                          "All documents must have an instance id.")))
            {
                return;
            }

            if (presentation is PresentationViewProperties { DocumentBase: MyTemplateDocument viewDocument })
            {
                // The XML comes from the referenced document's own manuscript, not necessarily
                // this one's.
                Documents.Add(presentation.DocumentInstanceId, viewDocument.ManuscriptData.SaveAsTemplate());
            }
        }
    }
}
