/*
 * A binder file that can be opened, reloaded and saved through the storage repository, with its
 * contents held by a BinderViewModel. Open reads the file, hands the stream to Load, then records
 * the path on both the document and the model. Saving without a path goes to SaveAs, which leaves
 * the choice of file to the activity's SaveRequestAction. Reload and Save start their tasks first
 * and then run them under the progress tracker inside the error sink, which turns a failure into
 * Cancelled. The model's dirty flag is mirrored into the document's dirty state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using Unity;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A binder file opened for viewing: its pages and presentations, each presentation shown by
	/// its own document, which the binder's document manager opens as it is selected.
	/// </summary>
	public sealed class PreviewBinderDocument : DocumentBase, IFileDocument
	{
		public const string DocumentTypeName = "PreviewBinderDocument";

		private readonly IStorageRepository m_storageRepository;
		private readonly IErrorSink m_errorSink;
		private readonly IProgressTrackerController m_progressTracker;
		private readonly IUsageCounter m_usageCounter;
		private Mri? m_path;

		public PreviewBinderDocument(IUnityContainer container, BinderViewModel model, BinderViewProperties properties, IStorageRepository storageRepository, IErrorSink errorSink, IProgressTrackerController progressTracker, IUsageCounter usageCounter)
			: base(container)
		{
			Model = model;
			Properties = properties;
			m_storageRepository = storageRepository;
			m_errorSink = errorSink;
			m_progressTracker = progressTracker;
			m_usageCounter = usageCounter;
			// Keeps IsDocumentDirty in step with the model, so clearing Model.IsDataDirty after a
			// load or save also clears the document's dirty state.
			model.IsDataDirtyChanged += (s, e) => IsDocumentDirty = model.IsDataDirty;
		}

		public override string DocumentType => DocumentTypeName;

		public BinderViewModel Model { get; }

		public BinderViewProperties Properties { get; }

		public bool HasSource => Path != null;

		public Mri? Path
		{
			get => m_path;
			private set
			{
				// Name follows the file name only when the path really changes to a non-null
				// value, so saving again to the same path leaves a renamed document alone.
				if (UpdateProperty(ref m_path, value) && value != null)
					Name = value.FileNameWithoutExtension;
			}
		}

		public bool IsEmbedded { get; set; }

		public Func<IFileDocument, CancelResult>? SaveRequestAction { get; set; }

		public Func<IFileDocument, CloseMode, CancelResult>? CloseRequestAction { get; set; }

		public Action<IDocument>? ClosedRequestAction { get; set; }

		/// <summary>
		/// With no path, the null-conditional gives null and the comparison gives false.
		/// </summary>
		public bool IsLoadedFromPath(Mri path) => Path?.Equals(path) == true;

		public async Task Open(Mri path, CancellationToken cancellationToken)
		{
			// Loading shows in the document header until the read and parse finish.
			State = DocumentState.Loading;
			var file = await m_storageRepository.ReadFile(path, CachePreference.DownloadIfExpired, cancellationToken).ConfigureAwait(true);
			// The file's data stream is disposed once Load has parsed it.
			using (file.Data)
				await Load(file.Data, cancellationToken).ConfigureAwait(true);
			Path = path;
			Model.Source = path;
			State = DocumentState.Ready;
		}

		public Task Load(Stream stream, CancellationToken cancellationToken)
		{
			Model.Open(XDocument.Load(stream));
			// Opening the model must not count as a change, so the flag is cleared right after it.
			Model.IsDataDirty = false;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Writes the binder with its presentations linked to their documents' paths.
		/// </summary>
		public Task Store(Stream stream, bool resetDirty, bool catchAndReportCalculationErrors, bool? embedInHouseSeries, CancellationToken cancellationToken = default)
		{
			BeforeSave();
			Model.Save(stream, new Dictionary<string, Mri>(), Array.Empty<Mri>(), Array.Empty<string>(), new Dictionary<string, XElement>());
			// SaveTo passes false here and clears the flag only after the write succeeds, so a
			// failed write leaves the binder dirty.
			if (resetDirty)
				Model.IsDataDirty = false;
			return Task.CompletedTask;
		}

		public void BeforeSave()
		{
		}

		public CancelResult Reload() => Reload(false);

		public CancelResult Reload(bool createUndoAction)
		{
			// A binder that was never opened or saved has nothing to reload from.
			if (Path == null)
				return CancelResult.Cancelled;
			var cts = new CancellationTokenSource();
			var task = Open(Path, cts.Token);
			// The same cancellation source goes to both the progress tracker and the error sink.
			// The reload is counted only when it succeeds.
			if (!m_errorSink.TryCatchFile(() => m_progressTracker.Await(task, cts, "Loading binder"), cts))
				return CancelResult.Cancelled;
			m_usageCounter.Increment($"{DocumentType}.Reload");
			return CancelResult.Success;
		}

		public CancelResult Save()
		{
			// A binder without a path has no file to write to yet, so it is treated as SaveAs.
			if (Path == null)
				return SaveAs();
			var task = SaveTo(Path);
			return m_errorSink.TryCatchFile(() => m_progressTracker.Await(task, null, "Saving binder")) ? CancelResult.Success : CancelResult.Cancelled;
		}

		/// <summary>
		/// With no SaveRequestAction set, SaveAs does nothing and reports Cancelled.
		/// </summary>
		public CancelResult SaveAs() => SaveRequestAction?.Invoke(this) ?? CancelResult.Cancelled;

		private async Task SaveTo(Mri path)
		{
			using var stream = new MemoryStream();
			await Store(stream, false, true, null).ConfigureAwait(true);
			// GetBuffer returns the whole internal array, which can be longer than the data
			// written, so only stream.Length bytes are written.
			await m_storageRepository.WriteFile(path, stream.GetBuffer(), (int)stream.Length, new FileMetadata(), false, CancellationToken.None).ConfigureAwait(true);
			Path = path;
			Model.Source = path;
			// Cleared here rather than through Store's resetDirty, so the binder counts as saved
			// only after the write finished.
			Model.IsDataDirty = false;
		}
	}
}
