using ZallaRen.AccountSettings;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.Modules.FileStore
{
	/// <summary>
	/// The earlier versions of a stored file and, unless <see cref="SearchReferencedDocuments"/> is
	/// off, the documents that refer to it, for the file last asked about (an open dialog's context
	/// menu shows them). A failed load goes to the error sink and leaves the lists empty.
	/// </summary>
	public sealed class FileHistoryAndReferrers : PropertyChangedBase
	{
		private readonly IErrorSink m_errorSink;
		private IReadOnlyList<IFileItem> m_history = Array.Empty<IFileItem>();
		private IReadOnlyList<ReferringFileItem> m_referrers = Array.Empty<ReferringFileItem>();
		private IFileItem? m_file;

		public FileHistoryAndReferrers(IErrorSink errorSink, IAccountRoleSource accountRoleSource)
		{
			m_errorSink = errorSink;
		}

		public bool SearchReferencedDocuments { get; set; } = true;

		/// <summary>
		/// The earlier versions of the file, newest first as the store lists them.
		/// </summary>
		public IReadOnlyList<IFileItem> History
		{
			get => m_history;
			private set => UpdateProperty(ref m_history, value);
		}

		public IReadOnlyList<ReferringFileItem> Referrers
		{
			get => m_referrers;
			private set => UpdateProperty(ref m_referrers, value);
		}

		/// <summary>
		/// Loads the lists for <paramref name="file"/>; a load that finishes after another file was
		/// asked about is dropped.
		/// </summary>
		public async void UpdateDocumentHistoryList(IFileItem file)
		{
			m_file = file;
			History = Array.Empty<IFileItem>();
			Referrers = Array.Empty<ReferringFileItem>();
			try
			{
				var history = file.CanHaveHistoricalVersion
					? await file.GetHistoricalVersions(CancellationToken.None).ConfigureAwait(true)
					: Array.Empty<IFileItem>();
				var referrers = SearchReferencedDocuments
					? await file.GetReferrers(CancellationToken.None).ConfigureAwait(true)
					: Array.Empty<ReferringFileItem>();
				if (!ReferenceEquals(m_file, file))
					return;
				History = history;
				Referrers = referrers;
			}
			catch (Exception exception)
			{
				m_errorSink.ReportError(exception, "Failed to load the history of {0}", file.Path);
			}
		}
	}
}
