using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using Prism.Commands;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.WpfClient.Activities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.DocumentBrowser.ViewModels {
	/// <summary>
	/// Browses the documents of a default folder (<see cref="IDocumentBrowserDefaultFolders"/>) and
	/// of the folders below it, and opens the chosen document in the activity. It follows the
	/// activity's requests to show a folder (<see cref="DocumentBrowserNavigateToDirectoryEvent"/>) or
	/// a document's folder (<see cref="DocumentBrowserLocateInTreeEvent"/>).
	/// </summary>
	public sealed class DocumentBrowserViewModel : ViewModel<IView<DocumentBrowserViewModel>> {
		private readonly IStorageRepository m_repository;
		private readonly IDocumentBrowserDefaultFolders m_defaultFolders;
		private readonly DocumentBrowserSettingsViewModel m_settings;
		private readonly MruRootViewModel m_mruRoot;
		private readonly ILinkTarget m_linkTarget;
		private readonly IErrorSink m_errorSink;
		private Mri? m_currentFolder;
		private Mri? m_selectedPath;

		public DocumentBrowserViewModel(IView<DocumentBrowserViewModel> view, IStorageRepository repository, IDocumentBrowserDefaultFolders defaultFolders,
			DocumentBrowserSettingsViewModel settings, MruRootViewModel mruRoot, IActivity activity, IErrorSink errorSink) : base(view) {
			m_repository = repository;
			m_defaultFolders = defaultFolders;
			m_settings = settings;
			m_mruRoot = mruRoot;
			m_linkTarget = activity;
			m_errorSink = errorSink;
			OpenCommand = new DelegateCommand<Mri>(Open, path => path != null);
			UpCommand = new DelegateCommand(() => {
				// A default folder is the top of what the browser shows.
				if (CurrentFolder is { } folder && !IsDefaultFolder(folder))
					Navigate(folder.ParentPath());
			});
			WeakReferenceMessenger.Default.Register<DocumentBrowserViewModel, DocumentBrowserNavigateToDirectoryEvent>(this, (r, m) => r.Navigate(m.Path));
			WeakReferenceMessenger.Default.Register<DocumentBrowserViewModel, DocumentBrowserLocateInTreeEvent>(this, (r, m) => r.Locate(m.Path));
			view.Model = this;
			FolderIndex = m_settings.FolderIndex;
		}

		/// <summary>
		/// The default folders, by index, as long as the program names one.
		/// </summary>
		public IReadOnlyList<Mri> DefaultFolders => Enumerable.Range(0, int.MaxValue).Select(m_defaultFolders.GetDefaultForIndex).TakeWhile(m => m != null).ToList();

		public int FolderIndex {
			get => m_settings.FolderIndex;
			set {
				m_settings.FolderIndex = value;
				OnPropertyChanged();
				Navigate(m_defaultFolders.GetDefaultForIndex(value));
			}
		}

		public Mri? CurrentFolder {
			get => m_currentFolder;
			private set => UpdateProperty(ref m_currentFolder, value);
		}

		/// <summary>
		/// The folders and documents of the current folder; folders first.
		/// </summary>
		public ObservableCollection<Mri> Items { get; } = new();

		public Mri? SelectedPath {
			get => m_selectedPath;
			set => UpdateProperty(ref m_selectedPath, value);
		}

		/// <summary>
		/// Opens a document, or shows a folder.
		/// </summary>
		public ICommand OpenCommand { get; }

		public ICommand UpCommand { get; }

		private bool IsDefaultFolder(Mri folder) => DefaultFolders.Contains(folder);

		private void Open(Mri path) {
			if (path.IsDirectory)
				Navigate(path);
			else
				// The activity reports a document that fails to open itself.
				m_linkTarget.OpenFileLinks(new[] { path }, CancellationToken.None).IgnoreExceptions();
		}

		private void Locate(Mri path) {
			Navigate(path.ParentPath());
			SelectedPath = path;
		}

		private void Navigate(Mri? folder) {
			if (folder is null)
				return;
			CurrentFolder = folder;
			LoadItems(folder).IgnoreExceptions();
		}

		private async Task LoadItems(Mri folder) {
			try {
				IEnumerable<Mri> items;
				if (folder.Equals(MruRootViewModel.StaticPath)) {
					items = m_mruRoot.Files;
				}
				else {
					var folders = await m_repository.ListDirectories(folder, CachePreference.DownloadIfExpired).ConfigureAwait(true);
					var files = await m_repository.ListFiles(folder, true, CachePreference.DownloadIfExpired, CancellationToken.None).ConfigureAwait(true);
					items = folders.Select(d => d.Path).Concat(files.Select(f => f.Path)).ToList();
				}
				// A later navigation wins over a listing that arrives late.
				if (!folder.Equals(CurrentFolder))
					return;
				Items.Clear();
				foreach (var item in items)
					Items.Add(item);
			}
			catch (System.Exception ex) {
				m_errorSink.ReportError(ex, "Failed to list the documents of '{0}'.", folder);
			}
		}
	}
}
