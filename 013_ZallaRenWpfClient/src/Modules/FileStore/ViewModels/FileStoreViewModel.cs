using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.FileStore.ViewModels
{
	/// <summary>
	/// The file store dialog: the folders of the file store as a tree, the files of the selected
	/// folder, and either a file name to save under or the files picked to open. Files dropped on
	/// the dialog, or picked one after another, collect as pending files. Local files are picked
	/// through the system's file dialog with the local filters.
	/// </summary>
	public sealed class FileStoreViewModel : WindowViewModelBase<IFileStoreView>
	{
		private readonly IStorageRepository m_repository;
		private readonly IResolver m_resolver;
		private readonly IErrorSink m_errorSink;
		private readonly IProgressTrackerController m_progressTracker;
		private DirectoryViewModel? m_selectedDirectory;
		private string m_fileName = string.Empty;
		private string? m_errorMessage;

		public FileStoreViewModel(IFileStoreView view, IStorageRepository repository, IResolver resolver, IErrorSink errorSink, IProgressTrackerController progressTracker, IShowHelpTopic showHelp)
			: base(view, "filestoredialog", showHelp, "filestore")
		{
			m_repository = repository;
			m_resolver = resolver;
			m_errorSink = errorSink;
			m_progressTracker = progressTracker;
			OkCommand = new AsyncRelayCommand(ExecuteOk);
			LocalFilesCommand = new RelayCommand(ExecuteLocalFiles, () => AllowLocalFiles);
			RemovePendingFileCommand = new RelayCommand<FileViewModel>(f => PendingFiles.Remove(f!));
			Observe(nameof(SelectedDirectory), () => m_progressTracker.ShowProgressTracker(LoadFiles(), null, "Loading files"));
			view.Model = this;
		}

		public ObservableCollection<DirectoryViewModel> Directories { get; } = new();

		public ObservableCollection<FileViewModel> Files { get; } = new();

		/// <summary>
		/// The files selected in the file list (the view keeps it).
		/// </summary>
		public IList SelectedFiles { get; } = new ObservableCollection<object>();

		/// <summary>
		/// The files collected to open together (dropped or added one folder after another).
		/// </summary>
		public ObservableCollection<FileViewModel> PendingFiles { get; } = new();

		public AsyncRelayCommand OkCommand { get; }

		public RelayCommand LocalFilesCommand { get; }

		public RelayCommand<FileViewModel> RemovePendingFileCommand { get; }

		public string Operation { get; set; } = "Open";

		public string DefaultExtension { get; set; } = string.Empty;

		public IReadOnlyCollection<DialogFilter> LocalFilters { get; set; } = Array.Empty<DialogFilter>();

		public bool IsSave { get; set; }

		public bool MultiSelect { get; set; }

		public bool AllowLocalFiles { get; set; } = true;

		public bool OnlyQuanovelServer { get; set; }

		public Mri? InitialDirectory { get; set; }

		public FileMetadata? Metadata { get; set; }

		/// <summary>
		/// The paths chosen when the dialog closed with OK.
		/// </summary>
		public IReadOnlyCollection<Mri> Result { get; private set; } = Array.Empty<Mri>();

		public DirectoryViewModel? SelectedDirectory
		{
			get => m_selectedDirectory;
			set => UpdateProperty(ref m_selectedDirectory, value);
		}

		public string FileName
		{
			get => m_fileName;
			set => UpdateProperty(ref m_fileName, value ?? string.Empty);
		}

		public string? ErrorMessage
		{
			get => m_errorMessage;
			private set => UpdateProperty(ref m_errorMessage, value);
		}

		/// <summary>
		/// Lists the root folders of the file store and selects the initial folder's root, else the
		/// first.
		/// </summary>
		public async Task LoadDirectories()
		{
			try
			{
				var directories = await m_repository.ListDirectories(StorageGroup.File, OnlyQuanovelServer, CachePreference.DownloadIfExpired).ConfigureAwait(true);
				Directories.Clear();
				foreach (var directory in directories)
					Directories.Add(new DirectoryViewModel(CachePreference.DownloadIfExpired, m_errorSink, true, m_resolver, directory, m_progressTracker));

				SelectedDirectory = Directories.FirstOrDefault(d => InitialDirectory != null && d.DirectoryItem.Path.IsParentOfOrSame(InitialDirectory)) ?? Directories.FirstOrDefault();
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "Failed to list the folders of the file store.");
			}
		}

		/// <summary>
		/// Adds the files not yet pending.
		/// </summary>
		public void AddPendingFiles(IEnumerable<FileViewModel> files)
		{
			foreach (var file in files.Where(f => PendingFiles.All(p => p.Path != f.Path)))
				PendingFiles.Add(file);
		}

		private async Task LoadFiles()
		{
			Files.Clear();
			SelectedFiles.Clear();
			var directory = SelectedDirectory?.DirectoryItem;
			if (directory == null)
				return;

			var files = await directory.ListFiles(CachePreference.DownloadIfExpired).ConfigureAwait(true);
			foreach (var file in files.Where(IsShown).OrderBy(f => f.Title, StringComparer.CurrentCultureIgnoreCase))
				Files.Add(new FileViewModel(m_errorSink, file, null!, m_progressTracker));
		}

		private bool IsShown(IFileItem file) => string.IsNullOrEmpty(DefaultExtension) || string.Equals(file.Path.FileExtension, DefaultExtension, StringComparison.OrdinalIgnoreCase);

		private async Task ExecuteOk()
		{
			ErrorMessage = null;
			if (!IsSave)
			{
				var chosen = PendingFiles.Concat(SelectedFiles.OfType<FileViewModel>()).Select(f => f.Path).Distinct().ToList();
				if (chosen.Count == 0)
					return;

				Result = MultiSelect ? chosen : new[] { chosen[chosen.Count - 1] };
				View.Close(true);
				return;
			}

			var path = ResolveSavePath(SelectedDirectory?.DirectoryItem, FileName, DefaultExtension);
			if (path == null)
				return;

			if (await m_repository.Exists(path, CancellationToken.None).ConfigureAwait(true) &&
				m_resolver.Resolve<IMessageBoxFacade>().ShowDialog($"'{path.FileName}' already exists. Do you want to replace it?", "Save", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
				return;

			Result = new[] { path };
			View.Close(true);
		}

		/// <summary>
		/// The path to save under in the folder: the name with the default extension added when it
		/// has none; null, with the reason in ErrorMessage, when there is no writable folder or the
		/// name is not valid.
		/// </summary>
		public Mri? ResolveSavePath(IDirectoryItem? directory, string name, string defaultExtension)
		{
			if (directory == null || directory.IsReadOnly || directory.IsRecycleBin)
			{
				ErrorMessage = "Select a folder that you can save in.";
				return null;
			}

			name = name.Trim();
			if (!string.IsNullOrEmpty(defaultExtension) && !name.EndsWith(defaultExtension, StringComparison.OrdinalIgnoreCase))
				name += defaultExtension;

			ErrorMessage = Mri.ValidateName(Path.GetFileNameWithoutExtension(name));
			return ErrorMessage == null ? directory.Path.Combine(name) : null;
		}

		private void ExecuteLocalFiles()
		{
			IFileDialogFacade dialog = IsSave ? m_resolver.Resolve<ISaveDialogFacade>() : m_resolver.Resolve<IOpenDialogFacade>();
			dialog.DefaultExtension = DefaultExtension;
			dialog.FileName = IsSave ? FileName : string.Empty;
			foreach (var filter in LocalFilters)
				dialog.Filter.Add(filter);
			if (dialog is IOpenDialogFacade open)
				open.Multiselect = MultiSelect;

			if (!dialog.ShowDialog())
				return;

			var names = dialog is IOpenDialogFacade opened && opened.FileNames.Count > 0 ? opened.FileNames : new[] { dialog.FileName };
			Result = names.Select(n => Mri.FromUriString(new Uri(Path.GetFullPath(n)).AbsoluteUri, false)).ToList();
			View.Close(true);
		}
	}
}
