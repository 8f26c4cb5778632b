using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using ZallaRen.Common;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.FileStore
{
	/// <summary>
	/// Shows the file store dialog for saving, opening, publishing and uploading documents. A save
	/// into a place from where documents that the document refers to can't be seen by its readers
	/// is confirmed first.
	/// </summary>
	public sealed class FileStoreController : IFileStoreController
	{
		private readonly IResolver m_resolver;
		private readonly IModalDialogHost m_dialogHost;
		private readonly IStorageRepository m_repository;
		private readonly IProgressTrackerController m_progressTracker;

		public FileStoreController(IResolver resolver, IModalDialogHost dialogHost, IStorageRepository repository, IProgressTrackerController progressTracker)
		{
			m_resolver = resolver;
			m_dialogHost = dialogHost;
			m_repository = repository;
			m_progressTracker = progressTracker;
		}

		public DocumentSaveResult ShowSaveDialog(string defaultExtension, DialogFilter[] localFilters, Mri initialDirectory, DocumentSaveData saveData, IReadOnlyCollection<Mri> dependencies = null, Mri fullPath = null)
		{
			var dialog = Create("Save", defaultExtension, localFilters, multiSelect: false, allowLocalFiles: true, onlyQuanovelServer: false);
			dialog.IsSave = true;
			dialog.InitialDirectory = initialDirectory ?? fullPath?.ParentPath();
			dialog.FileName = saveData?.FileName ?? string.Empty;
			dialog.Metadata = saveData?.Metadata;

			var path = Show(dialog).FirstOrDefault();
			if (path == null)
				return null;

			if (dependencies is { Count: > 0 } && !path.IsLocal && !ConfirmReferences(path, dependencies))
				return null;

			return new DocumentSaveResult(path, dialog.Metadata);
		}

		public IReadOnlyCollection<Mri> ShowOpenDialog(string defaultExtension, params DialogFilter[] localFilters)
		{
			return NullIfEmpty(Show(Create("Open", defaultExtension, localFilters, multiSelect: true, allowLocalFiles: true, onlyQuanovelServer: false)));
		}

		public IReadOnlyCollection<Mri> ShowReadOnlyOpenDialog(string defaultExtension, DialogFilter[] localFilters)
		{
			return NullIfEmpty(Show(Create("Open read-only", defaultExtension, localFilters, multiSelect: true, allowLocalFiles: true, onlyQuanovelServer: false)));
		}

		public Mri ShowOpenSingleFileDialog(string defaultExtension, DialogFilter[] localFilters, bool allowHistory, string operation = "Open", bool allowLocalFiles = true, bool onlyQuanovelServer = false)
		{
			var path = Show(Create(operation, defaultExtension, localFilters, multiSelect: false, allowLocalFiles, onlyQuanovelServer)).FirstOrDefault();
			// A historical version is only taken where the caller allows it; else its current file.
			return path != null && path.IsHistoricFile && !allowHistory ? path.WithoutQuery() : path;
		}

		public Mri ShowSelectFileToPublishDialog(string defaultExtension)
		{
			return Show(Create("Publish", defaultExtension, Array.Empty<DialogFilter>(), multiSelect: false, allowLocalFiles: false, onlyQuanovelServer: true)).FirstOrDefault();
		}

		public IReadOnlyCollection<Mri> ShowUploadChartDialog(string defaultExtension, DialogFilter[] localFilters)
		{
			return NullIfEmpty(Show(Create("Upload", defaultExtension, localFilters, multiSelect: true, allowLocalFiles: true, onlyQuanovelServer: false)));
		}

		private FileStoreViewModel Create(string operation, string defaultExtension, DialogFilter[] localFilters, bool multiSelect, bool allowLocalFiles, bool onlyQuanovelServer)
		{
			var dialog = m_resolver.Resolve<FileStoreViewModel>();
			dialog.Operation = operation;
			dialog.DefaultExtension = defaultExtension;
			dialog.LocalFilters = localFilters ?? Array.Empty<DialogFilter>();
			dialog.MultiSelect = multiSelect;
			dialog.AllowLocalFiles = allowLocalFiles;
			dialog.OnlyQuanovelServer = onlyQuanovelServer;
			return dialog;
		}

		private IReadOnlyCollection<Mri> Show(FileStoreViewModel dialog)
		{
			m_progressTracker.ShowProgressTracker(dialog.LoadDirectories(), null, "Loading folders");
			return m_dialogHost.ShowDialog(dialog) == true ? dialog.Result : Array.Empty<Mri>();
		}

		private static IReadOnlyCollection<Mri> NullIfEmpty(IReadOnlyCollection<Mri> paths) => paths.Count == 0 ? null : paths;

		private bool ConfirmReferences(Mri path, IReadOnlyCollection<Mri> dependencies)
		{
			var hidden = m_repository.CheckReferenceVisibility(path, dependencies, CancellationToken.None).GetAwaiter().GetResult();
			if (hidden.Count == 0)
				return true;

			var names = string.Join(Environment.NewLine, hidden.Select(m => m.FileName));
			return m_resolver.Resolve<IMessageBoxFacade>().ShowDialog(
				$"Readers of '{path.FileName}' can't see these files that the document refers to:{Environment.NewLine}{names}{Environment.NewLine}Save anyway?",
				"Save", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes;
		}
	}
}
