using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Prism.Events;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Logging;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.EventSubscriptions;
using UpdateType = ZallaRen.AnalyticsProperties.Services.EventSubscription.UpdateType;

namespace Belnetor.MainApp.Modules.AnalyticsActivity;

/// <summary>
/// Watches the files of the Analytics activity's open documents on the storage: every thirty
/// seconds it reads their metadata, and a file saved since it was last seen is handed to the
/// document's change state as an update, which then offers to reload the document. A document's
/// own save, reload or new path takes its file's time again without a warning.
/// </summary>
public sealed class OpenDocumentWatcher
{
	private readonly IDocumentCollection m_documents;
	private readonly IStorageRepository m_storageRepository;
	private readonly ILogger m_logger;
	private readonly Dictionary<IUpdatableFileDocument, DateTimeOffset?> m_lastSeen = new();

	public OpenDocumentWatcher(IDocumentCollection documents, IStorageRepository storageRepository, IEventAggregator eventAggregator, ILogger logger)
	{
		m_documents = documents;
		m_storageRepository = storageRepository;
		m_logger = logger;
		eventAggregator.GetEvent<ThirtySecondTaskEvent>().Subscribe(() => Check().IgnoreExceptions(logger), ThreadOption.UIThread, true);
	}

	/// <summary>
	/// Compares the open documents' files with the times last seen; a document seen for the first
	/// time only has its file's time taken.
	/// </summary>
	public async Task Check()
	{
		var documents = m_documents.OfType<IUpdatableFileDocument>().Where(d => !d.Disposed && d.Path != null).ToList();
		foreach (var closed in m_lastSeen.Keys.Except(documents).ToList())
			Forget(closed);

		foreach (var document in documents)
		{
			var path = document.Path!;
			FileMetadata meta;
			try
			{
				meta = await m_storageRepository.LoadMetadata(new[] { path }, CachePreference.AvoidCache).Single().ConfigureAwait(true);
			}
			catch (Exception ex)
			{
				m_logger.LogDebug(ex, "OpenDocumentWatcher: no metadata for " + path);
				continue;
			}

			// The document may have closed or moved on while the metadata loaded.
			if (document.Disposed || !path.Equals(document.Path))
				continue;
			if (!m_lastSeen.TryGetValue(document, out var lastSeen))
			{
				m_lastSeen[document] = meta.LastModified;
				document.PropertyChanged += HandleDocumentPropertyChanged;
				continue;
			}

			if (meta.LastModified is { } modified && (lastSeen == null || modified > lastSeen))
			{
				m_lastSeen[document] = modified;
				await document.DocumentChangeState.DocumentChanged(new ItemUpdatedPayload(path, null, UpdateType.Update, modified.UtcDateTime, null, false)).ConfigureAwait(true);
			}
		}
	}

	private void HandleDocumentPropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Saved, reloaded or opened from another path: the file's time is taken again.
		if (sender is IUpdatableFileDocument document
			&& (e.PropertyName == nameof(IFileDocument.Path) || (e.PropertyName == nameof(IDocument.IsDocumentDirty) && !document.IsDocumentDirty)))
			Forget(document);
	}

	private void Forget(IUpdatableFileDocument document)
	{
		document.PropertyChanged -= HandleDocumentPropertyChanged;
		m_lastSeen.Remove(document);
	}
}
