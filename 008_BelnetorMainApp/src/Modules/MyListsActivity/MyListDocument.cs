using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using Belnetor.MainApp.Modules.MyListsActivity.ViewModels;
using Unity;

using Lists = ZallaRen.Analytics.Lists;

namespace Belnetor.MainApp.Modules.MyListsActivity;

/// <summary>
/// A list of My lists: a time series list (".mbndl", the list document) or a list of regions
/// (".mbsf", an entity list), read from and written to the storage of the lists through the
/// storage repository. <see cref="Path"/> is where the file is stored, <see cref="VirtualPath"/>
/// the folder path it is shown under in the tree.
/// </summary>
public sealed class MyListDocument : DocumentBase, IFileDocument, IAutoSaver
{
    private static int CreationCounter;

    private readonly MyListDataModel m_dataModel;
    private readonly IStorageRepository m_storage;
    private readonly IProgressTrackerController m_progressTracker;
    private readonly IAutoRecovery m_autoRecovery;
    private readonly IErrorSink m_errorSink;
    private readonly int m_index;

    private Mri? m_path;
    private Mri? m_virtualPath;
    private bool m_isLoading;
    private bool m_autoSave;

    public MyListDocument(
        IUnityContainer container,
        MyListDataModel dataModel,
        IStorageRepository storage,
        IProgressTrackerController progressTracker,
        IAutoRecovery autoRecovery,
        IErrorSink errorSink)
        : base(container)
    {
        m_dataModel = dataModel;
        m_storage = storage;
        m_progressTracker = progressTracker;
        m_autoRecovery = autoRecovery;
        m_errorSink = errorSink;
        m_index = Interlocked.Increment(ref CreationCounter);

        m_dataModel.IsDataDirtyChanged += (_, _) => IsDocumentDirty = m_dataModel.IsDataDirty;
        m_dataModel.DataChanged += (_, _) => GenerateAutoSave();
        AddHandler(CommonCommands.ReloadDocument, _ => Reload(false), _ => HasSource);
    }

    public override string DocumentType => nameof(MyListDocument);

    /// <summary>
    /// The view properties of the list, shared with its view model (set by the document factory).
    /// </summary>
    public MyListViewProperties MyListViewProperties { get; set; } = null!;

    public MyListDataModel DataModel => m_dataModel;

    /// <summary>
    /// The metadata of the stored file, as last read or written.
    /// </summary>
    public FileMetadata? Metadata { get; private set; }

    public bool IsLoading
    {
        get => m_isLoading;
        set => UpdateProperty(ref m_isLoading, value);
    }

    /// <summary>
    /// How the validation downloads the list's series: a list just opened reads the cache.
    /// </summary>
    public CachePreference CachePreference { get; set; } = CachePreference.DownloadIfExpired;

    public bool HasSource => Path is not null;

    /// <summary>
    /// The stored file.
    /// </summary>
    public Mri? Path
    {
        get => m_path;
        private set
        {
            if (UpdateProperty(ref m_path, value))
            {
                OnPropertyChanged(nameof(ActualPath));
            }
        }
    }

    /// <summary>
    /// The stored file, which child lists name as their parent.
    /// </summary>
    public Mri? ActualPath => Path;

    /// <summary>
    /// Where the list is shown in the lists tree; the stored path unless the file names another.
    /// </summary>
    public Mri? VirtualPath
    {
        get => m_virtualPath ?? Path;
        private set => UpdateProperty(ref m_virtualPath, value);
    }

    /// <summary>
    /// The list this one is a child of, if any.
    /// </summary>
    public Mri? Parent => ParentOf(m_dataModel);

    private static Mri? ParentOf(MyListDataModel dataModel) => dataModel.GetPropertiesSnapshot().TryGetValue("Parent", out var parent) ? AsMri(parent) : null;

    private static string? ParentSourceIdOf(MyListDataModel dataModel) => dataModel.GetPropertiesSnapshot().TryGetValue("ParentSourceId", out var id) ? id as string : null;

    private static Mri? AsMri(object? value) => value switch
    {
        Mri mri => mri,
        string text when text.Length > 0 => new Mri(text),
        _ => null,
    };

    public bool IsEmbedded { get; set; }

    public Func<IFileDocument, CancelResult>? SaveRequestAction { get; set; }

    public Func<IFileDocument, CloseMode, CancelResult>? CloseRequestAction { get; set; }

    public Action<IDocument>? ClosedRequestAction { get; set; }

    public bool IsLoadedFromPath(Mri path) => Path?.Equals(path) == true;

    /// <summary>
    /// Sets up a new list, not yet stored: a list of regions is an entity list, any other a time
    /// series list keyed by the key type; a child list names its parent.
    /// </summary>
    public void Initialize(Mri actualPath, Mri virtualPath, bool isListOfRegions, string? keyType, SourceAwareMri? parent, string? regionKey)
    {
        Path = actualPath;
        VirtualPath = virtualPath;
        if (isListOfRegions)
        {
            m_dataModel.InitializeAsNewEntityList(Name!, keyType!, parent, regionKey);
        }
        else
        {
            m_dataModel.InitializeAsNewTimeSeriesList(Name!, keyType!, parent, regionKey);
        }
        m_dataModel.IsDataDirty = true;
    }

    public async Task Open(Mri path, CancellationToken cancellationToken)
    {
        TaskUtilities.VerifyAccess();
        State = DocumentState.Loading;

        var file = await m_storage.ReadFileItem(path, CachePreference.AvoidCache, cancellationToken).ConfigureAwait(true);
        XDocument document;
        using (var data = await m_storage.ReadFile(path, CachePreference.AvoidCache, cancellationToken).ConfigureAwait(true))
        {
            document = XDocument.Load(data.Data);
        }

        Metadata = file.Metadata;
        Name = path.FileNameWithoutExtension;
        Path = path;
        VirtualPath = file.Metadata?.ListFileMeta?.VirtualPath;
        if (path.FileExtension == ".mbsf")
        {
            m_dataModel.InitializeAsEntityList(Name, document);
        }
        else
        {
            m_dataModel.InitializeAsTimeSeriesList(document);
        }
        m_dataModel.IsDataDirty = false;
        State = DocumentState.Ready;
    }

    public Task Load(Stream stream, CancellationToken cancellationToken) => throw new NotSupportedException();

    public Task Store(Stream stream, bool resetDirty, bool catchAndReportCalculationErrors, bool? embedInHouseSeries, CancellationToken cancellationToken = default) => throw new NotSupportedException();

    public void BeforeSave()
    {
    }

    public CancelResult Reload(bool createUndoAction = false)
    {
        if (Path is null)
        {
            return CancelResult.Cancel;
        }

        var cts = new CancellationTokenSource();
        var task = Open(Path, cts.Token);
        return m_errorSink.TryCatchFile(() => m_progressTracker.Await(task, cts, "Loading list"), cts) ? CancelResult.Success : CancelResult.Cancel;
    }

    /// <summary>
    /// Writes the list to its stored file; a list with no file has nothing to save to.
    /// </summary>
    public CancelResult Save()
    {
        if (Path is null)
        {
            return CancelResult.Cancel;
        }

        var task = Write(Path, VirtualPath!, CancellationToken.None);
        return m_errorSink.TryCatchFile(() => m_progressTracker.Await(task, null, "Saving list")) ? CancelResult.Success : CancelResult.Cancel;
    }

    /// <summary>
    /// A list always has its file (the lists activity asks where to save a copy), so saving as
    /// writes it there.
    /// </summary>
    public CancelResult SaveAs() => Save();

    /// <summary>
    /// Stores the list under a new name and location; from then on the document is that file.
    /// </summary>
    public async Task SaveAs(Mri newPath, Mri newActualPath, CancellationToken cancellationToken)
    {
        var name = newPath.FileNameWithoutExtension;
        Name = name;
        m_dataModel.UpdateName(name);
        await Write(newActualPath, newPath, cancellationToken).ConfigureAwait(true);
        Path = newActualPath;
        VirtualPath = newPath;
    }

    private async Task Write(Mri actualPath, Mri virtualPath, CancellationToken cancellationToken)
    {
        Metadata = await Write(m_storage, m_dataModel, actualPath, virtualPath, cancellationToken).ConfigureAwait(true);
        m_dataModel.IsDataDirty = false;
    }

    /// <summary>
    /// Writes the list's XML with the list metadata that the lists tree reads: the virtual path,
    /// the parent and the key type; a list of regions carries the keyword "Region".
    /// </summary>
    internal static async Task<FileMetadata> Write(IStorageRepository storage, MyListDataModel dataModel, Mri actualPath, Mri virtualPath, CancellationToken cancellationToken)
    {
        var content = Encoding.UTF8.GetBytes(dataModel.SaveToXmlDocument().ToString(SaveOptions.DisableFormatting));
        var metadata = new FileMetadata(Keywords: actualPath.FileExtension == ".mbsf" ? new[] { "Region" } : null)
        {
            ListFileMeta = new ListFileMeta(virtualPath, ParentOf(dataModel), ParentSourceIdOf(dataModel), dataModel.KeyType),
        };
        await storage.WriteFile(actualPath, content, content.Length, metadata, true, cancellationToken).ConfigureAwait(true);
        return metadata;
    }

    /// <summary>
    /// Completes when the list's last validation has run.
    /// </summary>
    public Task WaitForValidation() => Resolver.Resolve<MyListValidator>().Current ?? Task.CompletedTask;

    /// <summary>
    /// Adds series expressions at the end of the list.
    /// </summary>
    public void Add(IEnumerable<string> expressions) => MyListViewProperties.AddExpressions(expressions);

    public override void StartAutoSave()
    {
        m_autoSave = true;
        GenerateAutoSave();
    }

    private void GenerateAutoSave()
    {
        if (m_autoSave)
        {
            m_autoRecovery.DocumentChanged(this, this);
        }
    }

    /// <summary>
    /// The auto-save form that the activity's OpenAutoSave reads back: the document element with
    /// its index, name, id, paths and dirty flag, and the list itself.
    /// </summary>
    public XDocument Generate()
    {
        XNamespace ns = Lists.DownloadedListProperties.DocumentXmlNamespace;
        var snapshot = m_dataModel.GenerateSnapshot();
        var listDocument = new XElement(ns + "ListDocument");
        snapshot.WriteAutoSaveXml(listDocument);
        var element = new XElement(ns + "document",
            new XAttribute(ns + "Index", m_index),
            new XElement(ns + "Name", Name),
            new XElement(ns + "Id", Id),
            new XElement(ns + "IsDocumentDirty", IsDocumentDirty),
            new XElement(ns + "IsEntityList", m_dataModel.IsEntityList),
            listDocument);
        if (Path is not null)
        {
            element.Add(new XElement(ns + "Path", Path.ToString()));
            element.Add(new XElement(ns + "VirtualPath", VirtualPath!.ToString()));
        }
        return new XDocument(element);
    }

    public void LoadAutoSaveXml(XElement element)
    {
        XNamespace ns = Lists.DownloadedListProperties.DocumentXmlNamespace;
        Name = (string)element.ElementOrThrow(ns + "Name");
        Id = (string)element.ElementOrThrow(ns + "Id");
        if ((string?)element.Element(ns + "Path") is { } path)
        {
            Path = new Mri(path);
            VirtualPath = new Mri((string)element.ElementOrThrow(ns + "VirtualPath"));
        }
        m_dataModel.LoadFromAutoSaveXml(element, (bool)element.ElementOrThrow(ns + "IsEntityList"));
        m_dataModel.IsDataDirty = (bool)element.ElementOrThrow(ns + "IsDocumentDirty");
        State = DocumentState.Ready;
        StartAutoSave();
    }

    protected override void Dispose(bool disposing)
    {
        m_autoRecovery.DocumentClosed(this);
        base.Dispose(disposing);
    }
}
