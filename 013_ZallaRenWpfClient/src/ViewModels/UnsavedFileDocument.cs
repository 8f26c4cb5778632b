using System;
using System.Threading.Tasks;
using ZallaRen.FileStorage;
using ZallaRen.Common;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A file document with unsaved changes as the closing dialogs list it: its name and where
	/// it is stored, and saving or reloading it.
	/// </summary>
	public sealed class UnsavedFileDocument : IDirtyItem
	{
		private readonly IStorageRepository m_storage;
		private readonly IErrorSink m_errorSink;

		public UnsavedFileDocument(IFileDocument document, IStorageRepository storage, IErrorSink errorSink)
		{
			Document = document;
			m_storage = storage;
			m_errorSink = errorSink;
		}

		public IFileDocument Document { get; }

		public bool HasSource => Document.HasSource;

		/// <summary>
		/// The document's name, with the place it is stored in when it has one.
		/// </summary>
		public async Task<string> Title()
		{
			var name = Document.Name ?? string.Empty;
			if (Document.Path == null)
				return name;

			try
			{
				return $"{name} ({await m_storage.FormatPath(Document.Path).ConfigureAwait(true)})";
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "Failed to format the path of {0}.", name);
				return name;
			}
		}

		public CancelResult Reload(bool createUndoAction) => Document.Reload(createUndoAction);

		public CancelResult Save() => Document.Save();
	}
}
