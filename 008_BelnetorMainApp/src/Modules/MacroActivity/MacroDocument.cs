/*
 * Represents one macro as a document. It owns a MacroDataModel, opens and saves it through the
 * macro file repository, and feeds the auto-recovery service with snapshots. Each change event
 * from the data model copies the model's dirty flag onto the document and builds a new
 * AutoSaveSnapshot, which is announced to auto-recovery. Generate turns the latest snapshot into
 * XML, and LoadAutoSaveXml restores from that XML either by reopening the saved file or by reading
 * the embedded macro data. Open and SaveAs set Path, which also renames the document, and clear
 * the model's dirty flag. Stream-based Load and Store throw NotSupportedException.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.Providers.Macro;
using ZallaRen.Communication;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Analytics.Document;
using ZallaRen.Utilities.Async;
using Belnetor.MainApp.Modules.MacroActivity.MacroFileStorage;
using Unity;

namespace Belnetor.MainApp.Modules.MacroActivity;

/// <summary>
/// The macro document
/// </summary>
public sealed class MacroDocument : DocumentBase, IFileDocument, IXmlLoadSave, IAutoSaver
{
    /// <summary>Constant for naming the Macro document.</summary>
    public const string MacroDocumentType = "MacroDocument";

    /// <summary>
    /// Shared by all instances and incremented atomically, so each document gets a distinct
    /// creation index, which is written into its auto-save XML.
    /// </summary>
    private static int CreationCounter;

    private readonly IProgressTrackerController m_progressTracker;
    private readonly IMacroFileRepository m_repository;
    private readonly IMacroFileStoreController m_fileStoreController;
    private readonly IAutoRecovery m_autoRecovery;
    private readonly IMessageBoxFacade m_messageBox;
    private readonly IErrorSink m_errorSink;
    private readonly IUsageCounter m_usageCounter;

    private readonly int m_index;

    private Mri? m_path;

    /// <summary>
    /// Generate dereferences this with !, so it relies on GenerateSnapshot having run first, either
    /// through StartAutoSave or through a data change.
    /// </summary>
    private MacroDocument.AutoSaveSnapshot? m_autoSaveSnapshot;

    /// <summary>
    /// An empty model exists from construction so the change handler can be attached in the
    /// constructor; the MacroDataModel setter moves the handler to any replacement model.
    /// </summary>
    private MacroDataModel m_macroDataModel = new();

    /// <summary>Constructor.</summary>
    public MacroDocument(
        IUnityContainer container,
        IProgressTrackerController progressTracker,
        IMacroFileStoreController fileStoreController,
        IMacroFileRepository repository,
        IAutoRecovery autoRecovery,
        IMessageBoxFacade messageBox,
        IErrorSink errorSink,
        IUsageCounter usageCounter)
        : base(container)
    {
        m_progressTracker = progressTracker;
        m_fileStoreController = fileStoreController;
        m_repository = repository;
        m_autoRecovery = autoRecovery;
        m_messageBox = messageBox;
        m_errorSink = errorSink;
        m_usageCounter = usageCounter;

        m_macroDataModel.MacroDataChanged += HandleMacroDataModelChanged;

        AddHandler(CommonCommands.ReloadDocument, ExecuteReloadDocument, CanExecuteReloadDocument);

        // Indexes start at 1: the counter starts at 0 and Increment returns the new value, so the
        // first document gets 1 and the second gets 2.
        m_index = Interlocked.Increment(ref CreationCounter);
    }

    /// <inheritdoc/>
    public override void StartAutoSave()
    {
        GenerateSnapshot();
    }

    /// <summary>
    /// Dispose the object
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        m_autoRecovery.DocumentClosed(this);

        base.Dispose(disposing);
    }

    /// <summary>
    /// Gets or sets the macro data model for the macro document.
    /// </summary>
    public MacroDataModel MacroDataModel
    {
        get => m_macroDataModel;

        set
        {
            // Detaching from the old model before the swap stops its later changes from marking
            // this document dirty or producing snapshots.
            m_macroDataModel.MacroDataChanged -= HandleMacroDataModelChanged;

            m_macroDataModel = value;

            m_macroDataModel.MacroDataChanged += HandleMacroDataModelChanged;
        }
    }

    /// <inheritdoc/>
    public override string DocumentType => MacroDocumentType;

    /// <inheritdoc/>
    public bool HasSource => Path is not null;

    /// <summary>Gets the path to the source.</summary>
    public Mri? Path
    {
        get => m_path;

        private set
        {
            // Name is refreshed only when UpdateProperty reports a change. The file name without
            // its extension becomes the name, and OnPropertyChanged replaces it if it fails
            // validation.
            if (UpdateProperty(ref m_path, value))
            {
                Name = Path?.FileNameWithoutExtension;
            }
        }
    }

    /// <summary>
    /// Function to test if the document was loaded from a certain location.
    /// </summary>
    public bool IsLoadedFromPath(Mri path) => Path?.Equals(path) == true;

    /// <summary>Function to test if the document is loaded from a given directory (or sub directory).</summary>
    public bool IsLoadedFromDirectoryOrSubDirectory(Mri directoryPath) => Path is not null && directoryPath.IsParentOfOrSame(Path);

    /// <inheritdoc/>
    public async Task Open(Mri path, CancellationToken cancellationToken)
    {
        TaskUtilities.VerifyAccess();

        // Loading is set before the await. An exception from the load or the parse propagates
        // before State is set to Ready.
        State = DocumentState.Loading;

        // ConfigureAwait(true) keeps the rest of Open on the calling thread, where the state, path
        // and dirty-flag updates are made.
        var (doc, metadata) = await m_repository.Load(path, cancellationToken).ConfigureAwait(true);

        // The repository returns the whole XML file. Only its Document element in the model's
        // namespace goes to the model, and the metadata is applied afterwards.
        MacroDataModel.LoadFromXml(doc.Element(MacroDataModel.XmlNamespace + "Document"));

        MacroDataModel.InitializeMeta(metadata);

        // Path is set only after loading succeeds. The dirty flag is cleared last, so the freshly
        // loaded content counts as unchanged.
        Path = path;
        MacroDataModel.IsMacroDataDirty = false;

        State = DocumentState.Ready;
    }

    /// <inheritdoc/>
    public Task Load(Stream stream, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc/>
    public Task Store(Stream stream, bool resetDirty, bool catchAndReportCalculationErrors, bool? embedInHouseSeries, CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    /// <inheritdoc/>
    public void BeforeSave()
    {
    }

    /// <inheritdoc/>
    public bool IsEmbedded { get; set; }

    /// <inheritdoc/>
    public Func<IFileDocument, CancelResult>? SaveRequestAction { get; set; }

    /// <inheritdoc/>
    public Func<IFileDocument, CloseMode, CancelResult>? CloseRequestAction { get; set; }

    /// <inheritdoc />
    public Action<IDocument>? ClosedRequestAction { get; set; }

    /// <inheritdoc/>
    public CancelResult Reload(bool createUndoAction)
    {
        // Reopens the current Path. The token source lets the progress tracker cancel the load.
        var cts = new CancellationTokenSource();
        var task = Open(Path!, cts.Token);

        // When TryCatchFile returns false, the result is Cancelled and the usage counter is
        // skipped, so only completed reloads are counted.
        if (!m_errorSink.TryCatchFile(() => m_progressTracker.Await(task, cts, "Loading document"), cts))
        {
            return CancelResult.Cancelled;
        }

        m_usageCounter.Increment("MainApp.MacroActivity.Reload");

        return CancelResult.Success;
    }

    /// <inheritdoc/>
    public CancelResult Save()
    {
        // A document that has never been saved goes to the Save As dialog instead.
        if (!HasSource)
        {
            return SaveAs();
        }

        var task = SaveAs(Path!, CancellationToken.None);

        // Save reports Cancelled if the write fails or the user declines to save a macro with
        // errors; write errors are surfaced through the error sink.
        if (!m_errorSink.TryCatchFile(() => m_progressTracker.ShowProgressTracker(task, null, "Saving macro document")) || !task.Result)
        {
            return CancelResult.Cancelled;
        }

        return CancelResult.Success;
    }

    /// <inheritdoc/>
    public CancelResult SaveAs()
    {
        // The dialog suggests the current file name, or the document name if there is no path yet.
        // A null result means the user dismissed the dialog.
        Mri? path = m_fileStoreController.ShowSaveAsDialog(Path?.FileNameWithoutExtension ?? Name!);

        if (path is null)
        {
            return CancelResult.Cancelled;
        }

        var task = SaveAs(path, CancellationToken.None);

        // task.Result is read only after TryCatchFile returns true, because || short-circuits. A
        // false result means the user declined to save an invalid macro.
        if (!m_errorSink.TryCatchFile(() => m_progressTracker.Await(task, null, "Saving macro document")) || !task.Result)
        {
            return CancelResult.Cancelled;
        }

        return CancelResult.Success;
    }

    /// <summary>Save the document to the specified path; false when the user declines to save a macro with errors.</summary>
    public async Task<bool> SaveAs(Mri path, CancellationToken cancellationToken)
    {
        // Only an invalid macro triggers the prompt, and only an explicit Cancel stops the save.
        if (!MacroDataModel.IsValid && m_messageBox.ShowDialog("Are you sure that you want to save?", "Macro has one or more errors.", MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.Cancel)
        {
            return false;
        }

        // ConfigureAwait(true) resumes on the UI thread, which the Path and dirty flag updates need.
        await m_repository.Save(path, MacroDataModel, cancellationToken).ConfigureAwait(true);

        // Path and the dirty flag change only after the repository write completes, so a failed
        // write leaves the previous path in place and the document still dirty.
        Path = path;
        MacroDataModel.IsMacroDataDirty = false;
        return true;
    }

    /// <inheritdoc/>
    public void LoadFromXml(XElement document)
    {
        MacroDataModel.LoadFromXml(document);
    }

    /// <inheritdoc/>
    public void SaveToXml(XElement document)
    {
        MacroDataModel.SaveToXml(document);
    }

    /// <inheritdoc/>
    public XDocument Generate()
    {
        // Reads the last captured snapshot, not the live model, so the XML matches the state at
        // the most recent change.
        var snapshot = m_autoSaveSnapshot!;

        // Shape: a Document root with an Index attribute, wrapping a MacroDocument element that
        // holds IsDocumentDirty, Name, Id, an optional Path and whatever the macro data snapshot
        // writes.
        var element = new XElement(
            AutoSaveXmlInfo.XmlNamespace + MacroDocumentType,
            new XElement(AutoSaveXmlInfo.XmlNamespace + "IsDocumentDirty", snapshot.IsDocumentDirty),
            new XElement(AutoSaveXmlInfo.XmlNamespace + "Name", snapshot.Name),
            new XElement(AutoSaveXmlInfo.XmlNamespace + "Id", snapshot.Id));

        if (snapshot.Path is not null)
        {
            element.Add(new XElement(AutoSaveXmlInfo.XmlNamespace + "Path", snapshot.Path));
        }

        // Macro data is present only if the snapshot was taken while the document was dirty or had
        // no path.
        snapshot.MacroDataSnapshot?.WriteAutoSaveXml(element);

        return new XDocument(
            new XElement(
                AutoSaveXmlInfo.XmlNamespace + "Document",
                new XAttribute(AutoSaveXmlInfo.XmlNamespace + "Index", snapshot.Index),
                element));
    }

    /// <inheritdoc/>
    public Task LoadAutoSaveXml(XContainer document)
    {
        // Name, Id and the dirty flag are required, and ElementOrThrow fails the restore if any of
        // them is missing; Path is optional.
        Name = (string)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Name");
        Id = (string)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Id");
        IsDocumentDirty = (bool)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "IsDocumentDirty");

        var path = (string?)document.Element(AutoSaveXmlInfo.XmlNamespace + "Path");

        if (path is not null)
        {
            Path = new Mri(path);
        }

        // A saved, clean document is restored by reopening its file, because its snapshot carried
        // no macro data. In every other case the macro data comes from the XML itself.
        if (Path is not null && !IsDocumentDirty)
        {
            return Open(Path, CancellationToken.None);
        }

        MacroDataModel.LoadAutoSaveXml(document);
        return TaskUtilities.CompletedTrue;
    }

    /// <inheritdoc />
    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        // A name that fails the validator, such as "My Macro" with its space, is replaced by
        // "InvalidName". That replacement passes the check, so its notification goes through and
        // the rejected name is never announced.
        if (args.PropertyName == nameof(Name) && !MacroFileNameValidator.IsValidFileName(Name!))
        {
            Name = "InvalidName";
            return;
        }

        base.OnPropertyChanged(args);
    }

    /// <summary>
    /// Copies the model's dirty flag onto the document, then captures a fresh snapshot for
    /// auto-recovery.
    /// </summary>
    private void HandleMacroDataModelChanged(object? sender, EventArgs e)
    {
        IsDocumentDirty = MacroDataModel.IsMacroDataDirty;
        GenerateSnapshot();
    }

    private void ExecuteReloadDocument(object? o)
    {
        Reload(false);
    }

    private bool CanExecuteReloadDocument(object? o) => HasSource;

    private void GenerateSnapshot()
    {
        // A document without a path counts as dirty for this decision, so its macro data is
        // captured even when the flag is clear; on restore there would be no file to reopen.
        var isDocumentDirty = IsDocumentDirty || Path == null;

        m_autoSaveSnapshot = new AutoSaveSnapshot
        {
            Name = Name!,
            Path = Path?.ToString(),
            Id = Id!,
            IsDocumentDirty = IsDocumentDirty,
            MacroDataSnapshot = isDocumentDirty ? MacroDataModel.GenerateSnapshot() : null,
            Index = m_index,
        };

        // Passes the document twice, once as the document and once as the auto-saver whose
        // Generate output is used.
        m_autoRecovery.DocumentChanged(this, this);
    }

    /// <summary>
    /// An immutable copy of the values Generate writes. Every property is required, so each
    /// snapshot is built complete.
    /// </summary>
    private sealed class AutoSaveSnapshot
    {
        public required string Name { get; init; }

        public required string? Path { get; init; }

        public required string Id { get; init; }

        public required bool IsDocumentDirty { get; init; }

        public required IAutoSaveSnapshot? MacroDataSnapshot { get; init; }

        public required int Index { get; init; }
    }
}
