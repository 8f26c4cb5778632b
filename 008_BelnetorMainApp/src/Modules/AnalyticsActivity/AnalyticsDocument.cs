using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Services.Events;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.ChartRendering;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.AutoRecovery;
using ZallaRen.WpfClient.Modules.EventSubscriptions;
using ZallaRen.WpfClient.Modules.Sharing;
using ZallaRen.WpfClient.Modules.StyleSheet;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Utilities;
using Unity;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// The document of the Analytics activity: a manuscript opened from or saved to a file, kept by
/// auto-recovery while it is open. A document made by a macro calculation of another document
/// (<see cref="IsMacroDocument"/>) holds a reference to that source document.
/// </summary>
public sealed class AnalyticsDocument : DataDocumentBase, IAutoSaver, IUpdatableFileDocument, IDocumentWithUpdateCheck, IDocumentWithFileMeta
{
	public const string DocumentTypeName = nameof(AnalyticsDocument);

	private static int CreationCounter;

	private readonly IAutoRecovery m_autoRecovery;
	private readonly int m_index;
	private bool m_canAutoSave;
	private readonly IDisposable m_itemUpdatedSubscription;
	private FileMetadata? m_fileMeta;

	public AnalyticsDocument(
		IUnityContainer container,
		ManuscriptDataModel manuscriptDataModel,
		IManuscriptViewModel manuscriptViewModel,
		ICommandBarService commandBarService,
		IUsageCounter usageCounter,
		ILogger logger,
		IErrorSink errorSink,
		IStorageRepository storageRepository,
		IProgressTrackerController progressTracker,
		IStyleSheetController styleSheetController,
		ITemporaryFileManager temporaryFileManager,
		IShareData shareData,
		ImageGenerator imageGenerator,
		IAutoRecovery autoRecovery)
		: base(container, manuscriptDataModel, manuscriptViewModel, commandBarService, usageCounter, logger, errorSink,
			storageRepository, progressTracker, styleSheetController, temporaryFileManager, shareData, imageGenerator)
	{
		m_autoRecovery = autoRecovery;
		m_index = Interlocked.Increment(ref CreationCounter);
		Id = Guid.NewGuid().ToString();
		ManuscriptData.IsManuscriptDirtyChanged += (s, e) => StartAutoSave();
		DocumentChangeState = new AnalyticsDocumentChangeState(container.Resolve<IForeground>(), storageRepository, this, usageCounter, errorSink);
		PropertyChanged += (s, e) =>
		{
			// A new file (opened, saved as, or moved to) leaves nothing to warn about.
			if (e.PropertyName == nameof(Path))
			{
				LastModified = DateTimeOffset.Now;
				DocumentChangeState.Dismiss();
				if (Path is { } path)
					LoadFileMeta(path).IgnoreExceptions(logger);
			}
		};
		m_itemUpdatedSubscription = container.Resolve<IEventAgency>().GetEvent<EventSubscriptionEvent, SubscriptionUpdatedPayload>().Subscribe(OnItemUpdated);
	}

	/// <summary>
	/// What another user has done to the document's file since it was opened or saved.
	/// </summary>
	public WpfDocumentChangeState DocumentChangeState { get; }

	/// <summary>
	/// When the document was last read from or written to its file.
	/// </summary>
	public DateTimeOffset? LastModified { get; private set; }

	/// <summary>
	/// Announces the document's series and analyses, loading what they need with the given cache
	/// preference.
	/// </summary>
	public Task AnnounceAsync(CachePreference cachePreference, CancellationToken cancellationToken)
		=> ManuscriptData.AnnounceAsync(new CalculationContext(cachePreference), cancellationToken);

	/// <summary>
	/// The metadata of the document's file; its keywords are the document's labels.
	/// </summary>
	public FileMetadata? FileMeta
	{
		get => m_fileMeta;
		private set => UpdateProperty(ref m_fileMeta, value);
	}

	private async Task LoadFileMeta(Mri path)
	{
		var meta = await StorageRepository.LoadMetadata(new[] { path }, CachePreference.DownloadIfExpired).Single().ConfigureAwait(true);
		if (path.Equals(Path))
			FileMeta = meta;
	}

	/// <summary>
	/// The document's labels changed: they become its file's keywords when it is saved next.
	/// </summary>
	public void ExecuteOnDocumentLabelsChanged(IReadOnlyList<string> labels)
	{
		// The view model also hands back the labels that it took from the file's keywords.
		if ((FileMeta?.Keywords ?? Array.Empty<string>()).SequenceEqual(labels))
			return;
		FileMeta = (FileMeta ?? new FileMetadata()) with { Keywords = labels };
		ManuscriptData.IsManuscriptDirty = true;
	}

	protected override FileMetadata GetFileMetadataToSave() => new(Keywords: FileMeta?.Keywords);

	public bool IsDocumentChangedOnStorage() => DocumentChangeState.State == DocumentChangeStatus.Modified;

	private Task OnItemUpdated(SubscriptionUpdatedPayload update)
		=> !update.IsOwnChange && Path is { } path && path.Equals(update.Payload.Path)
			? DocumentChangeState.DocumentChanged(update.Payload)
			: Task.CompletedTask;

	/// <summary>
	/// Reads the document again from its file, or from the new path that its file was renamed or
	/// moved to.
	/// </summary>
	public CancelResult Reload(bool createUndoAction, Mri? newPath = null)
	{
		if (newPath != null)
			Path = newPath;
		var result = base.Reload(createUndoAction);
		if (result == CancelResult.Success)
		{
			LastModified = DateTimeOffset.Now;
			DocumentChangeState.Dismiss();
		}
		return result;
	}

	public override string DocumentType => DocumentTypeName;

	/// <summary>
	/// The name of the macro whose calculation made this document; null for other documents.
	/// </summary>
	public string? MacroName { get; set; }

	public string? OriginalName { get; set; }

	public bool IsMacroDocument => MacroName != null;

	/// <summary>
	/// The document a macro document was calculated from, kept open as long as this one is.
	/// </summary>
	public IDocumentReference? ReferencedDocument { get; set; }

	public bool Disposed { get; private set; }

	/// <summary>
	/// An embedded presentation document takes the id its container gives it.
	/// </summary>
	public void SetId(string id) => Id = id;

	public void AddExpressions(IEnumerable<IEntityIdentifier> expressions) => ManuscriptView.AddExpressions(expressions, false);

	/// <summary>
	/// Whether series can be added: the document is ready and keeps no series or lists of its own.
	/// </summary>
	public bool CanAdd(IEnumerable<IEntityIdentifier> expressions)
		=> State == DocumentState.Ready && !ManuscriptData.UsesEmbeddedSeries && !ManuscriptData.UsesEmbeddedLists;

	public void ReportMissingPresentation()
		=> ErrorSink.ReportUserError("The presentation in the link is no longer in the document '{0}'.", Name ?? DocumentType);

	/// <summary>
	/// The document is made (created or copied) and ready; from now on its changes are handed to
	/// auto-recovery.
	/// </summary>
	public void CanStartAutoSaving()
	{
		m_canAutoSave = true;
		State = DocumentState.Ready;
		StartAutoSave();
	}

	public override void StartAutoSave()
	{
		if (m_canAutoSave && !Disposed && !IsEmbedded && ShowInDocumentList)
			m_autoRecovery.DocumentChanged(this, this);
	}

	public XDocument Generate()
	{
		var element = new XElement(AutoSaveXmlInfo.XmlNamespace + "analytics",
			new XElement(AutoSaveXmlInfo.XmlNamespace + "IsDocumentDirty", IsDocumentDirty),
			new XElement(AutoSaveXmlInfo.XmlNamespace + "Name", Name),
			new XElement(AutoSaveXmlInfo.XmlNamespace + "Id", Id));
		if (Path is not null)
			element.Add(new XElement(AutoSaveXmlInfo.XmlNamespace + "Path", Path.ToString()));
		// A clean document with a file opens again from the file; the manuscript is kept otherwise.
		if (IsDocumentDirty || Path is null)
			element.Add(new XElement(AutoSaveXmlInfo.XmlNamespace + "Manuscript", ManuscriptData.SaveToXmlElement()));

		return new XDocument(new XElement(AutoSaveXmlInfo.XmlNamespace + "document",
			new XAttribute(AutoSaveXmlInfo.XmlNamespace + "Index", m_index),
			element));
	}

	public Task LoadAutoSaveXml(XContainer document)
	{
		Name = (string)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Name");
		Id = (string)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Id");
		var isDocumentDirty = (bool)document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "IsDocumentDirty");
		if ((string?)document.Element(AutoSaveXmlInfo.XmlNamespace + "Path") is { } path)
			Path = new Mri(path);

		if (Path is not null && !isDocumentDirty)
			return Open(Path, CancellationToken.None);

		var loadData = Resolver.Resolve<ManuscriptDataModel.ManuscriptLoadData>();
		loadData.LoadFromXml(document.ElementOrThrow(AutoSaveXmlInfo.XmlNamespace + "Manuscript").Elements().First());
		ManuscriptData.LoadFromData(loadData);
		ManuscriptData.DocumentName = Name!;
		ManuscriptView.InitializePresentation();
		ManuscriptData.IsManuscriptDirty = isDocumentDirty;
		State = DocumentState.Ready;
		return Task.CompletedTask;
	}

	protected override void Dispose(bool disposing)
	{
		if (!Disposed)
		{
			Disposed = true;
			m_itemUpdatedSubscription.Dispose();
			m_autoRecovery.DocumentClosed(this);
			ReferencedDocument?.Dispose();
			ReferencedDocument = null;
		}
		base.Dispose(disposing);
	}
}
