using System;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Modules.EventSubscriptions;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// The change that another user made to an open document's file (<see cref="State"/>, the new
	/// path of a rename or move) and the texts of the warning shown for it. A subclass turns the
	/// storage's events into states and carries out the offered action.
	/// </summary>
	public abstract class WpfDocumentChangeState : PropertyChangedBase
	{
		private readonly IForeground m_foreground;
		protected readonly IStorageRepository m_storageRepository;
		private DocumentChangeStatus m_state;
		private Mri? m_newPath;
		private TextState? m_text;
		private bool m_isPreview;

		/// <summary>
		/// The tooltips of the dismiss and act buttons, the detailed and the short warning.
		/// </summary>
		public sealed record TextState(string DismissToolTip, string ExecuteToolTip, string DetailText, string ShortText);

		protected WpfDocumentChangeState(IForeground foreground, IStorageRepository storageRepository, bool isPreview)
		{
			m_foreground = foreground;
			m_storageRepository = storageRepository;
			m_isPreview = isPreview;
		}

		public DocumentChangeStatus State
		{
			get => m_state;
			private set => UpdateProperty(ref m_state, value);
		}

		public Mri? NewPath
		{
			get => m_newPath;
			private set => UpdateProperty(ref m_newPath, value);
		}

		/// <summary>
		/// The warning's texts; null while there is nothing to warn about.
		/// </summary>
		public TextState? Text
		{
			get => m_text;
			private set => UpdateProperty(ref m_text, value);
		}

		public bool IsPreview
		{
			get => m_isPreview;
			protected set => UpdateProperty(ref m_isPreview, value);
		}

		/// <summary>
		/// When the document last matched its file; older events are not news to it.
		/// </summary>
		protected abstract DateTimeOffset? LastModified { get; }

		public abstract void Execute();

		public abstract void DismissByUser();

		protected abstract Task HandleDocumentChanged(ItemUpdatedPayload payload);

		/// <summary>
		/// An event of the document's file; events from before the document was loaded or saved are
		/// left alone.
		/// </summary>
		public Task DocumentChanged(ItemUpdatedPayload payload)
		{
			if (LastModified is { } lastModified && new DateTimeOffset(payload.Timestamp) <= lastModified)
				return Task.CompletedTask;
			return HandleDocumentChanged(payload);
		}

		public void Dismiss()
		{
			State = DocumentChangeStatus.None;
			NewPath = null;
			Text = null;
		}

		/// <summary>
		/// Shows the change on the UI thread; a preview document has no undo, so it gets the texts
		/// that do not mention it.
		/// </summary>
		protected Task SetState(DocumentChangeStatus state, Mri? newPath, TextState withUndo, TextState withoutUndo)
			=> Task.Factory.StartNew(() =>
			{
				NewPath = newPath;
				Text = IsPreview ? withoutUndo : withUndo;
				State = state;
			}, default, TaskCreationOptions.None, m_foreground.TaskScheduler);

		protected async Task<FileMetadata?> GetMetaData(Mri path)
		{
			try
			{
				return await m_storageRepository.LoadMetadata(new[] { path }, CachePreference.DownloadIfExpired).Single().ConfigureAwait(false);
			}
			catch (Exception)
			{
				return null;
			}
		}

		protected static string GetLastSavedBy(FileMetadata meta)
			=> string.IsNullOrEmpty(meta.LastSavedBy) ? "" : " by " + meta.LastSavedBy;

		protected async Task<(string LastSavedBy, FileMetadata? Meta)> GetMetaDataAndLastSavedBy(Mri? path)
		{
			if (path == null)
				return ("", null);
			var meta = await GetMetaData(path).ConfigureAwait(false);
			return (meta == null ? "" : GetLastSavedBy(meta), meta);
		}
	}
}
